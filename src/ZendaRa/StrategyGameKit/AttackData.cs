/*
 * Attack pairs an attack definition with its running cooldown value. AttackData carries the fields
 * of one attack and saves three of them (id, level and unlock) to a protobuf file at
 * protobufFilePath, inherited from XJProtobufHelper. Assigning Level or Unlock writes that file at
 * once. SetUnlock changes the flag in memory only. ReadFromProtobuf loads the three values back
 * and overwrites the ones in memory.
 */
using System;
using System.IO;
using Google.Protobuf;
using UnityEngine;
namespace ZendaRa.StrategyGameKit
{
    public class Attack
    {
        public AttackData attackData;
        public float CurrentCD;

        public Attack(AttackData attackData, float currentCD)
        {
            this.attackData = attackData;
            CurrentCD = currentCD;
        }
    }

    [Serializable]
    public class AttackData : XJProtobufHelper
    {
        public ZendaRaObject zendaRaObject;

        public string id;
        public AttackType attackType;
        public PropType propType;

        public bool startActive = false;

        public string name;
        public string description;
        public string skillDescription;
        public string icon;
        public AnimationState animation;
        public int length;
        public string segments;
        public float CDMax;
        public string skillLevelId;
        public float damageAddedValue;

        public Vector2 previewOffset;
        public Vector2 previewColliderSize;
        public Vector2 previewColliderOffset;
        public float previewColliderAngle;

        public int sortId;
        public bool allowMove = false;

        /// <summary>
        /// Backing field for Level; writing it directly skips the file save that the property
        /// performs.
        /// </summary>
        [SerializeField] int level;

        [SerializeField] bool unlock;

        public bool isActive;

        public AttackTargetType targetType;

        public int Level
        {
            get { return level; }
            set
            {
                level = value;
                WriteToProtobuf();
            }
        }

        public bool Unlock
        {
            get { return unlock; }
            set
            {
                unlock = value;
                WriteToProtobuf();
            }
        }

        public void SetUnlock(bool unlock)
        {
            this.unlock = unlock;
        }

        /// <summary>
        /// The key joins the type name and id, so id "fire01" gives "AttackData_fire01"; the key is
        /// only as distinct as id.
        /// </summary>
        public override void Init()
        {
            Initialize(GetType().Name + "_" + id);
        }


        public override void ReadFromProtobuf()
        {
            // File.ReadAllBytes throws when the file does not exist, so nothing here falls back to
            // defaults.
            var buffer = File.ReadAllBytes(protobufFilePath);
            var temp = AttackDataProtobuf.Parser.ParseFrom(buffer);
            id = temp.Id;
            level = temp.Level;
            unlock = temp.Unlock;
        }

        public override void WriteToProtobuf()
        {
            // Only id, level and unlock go into the saved message; every other field stays out of
            // the file.
            var temp = new AttackDataProtobuf();
            temp.Id = id;
            temp.Level = level;
            temp.Unlock = unlock;
            byte[] buffer;
            using (var ms = new MemoryStream())
            {
                temp.WriteTo(ms);
                buffer = ms.ToArray();
            }

            File.WriteAllBytes(protobufFilePath, buffer);
        }
    }
}
