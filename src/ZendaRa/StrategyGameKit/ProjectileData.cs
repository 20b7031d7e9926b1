/*
 * Serializable settings for one projectile, plus two helpers that aim it at a target.
 * ChangeSpeedAndDegree solves a gravity arc through both points and writes the launch speed and
 * degree. ChangeDegreeAndRotation writes only degree, as the direction from start to end. The
 * private fields below are scratch state used only by the arc solver.
 */
using System;
using UnityEngine;
namespace ZendaRa.StrategyGameKit
{
    [Serializable]
    public class ProjectileData
    {
        public string id;
        public PathType pathType; // 路径类型
        public AttackTargetType attackTargetType; // 	打击目标
        public AttackTeamType attackTeamType;
        public RotateType rotateType; // 旋转方向
        public PassThroughType passThroughType; // 穿透类型

        public Vector3 projectileOffset; // 抛射体偏移位置
        public BoxType boxType; // 抛射物BOX类型
        public Vector2 projectileBoxSize; // 	抛射物BOX大小
        public Vector2 particleOffset; // 投射粒子偏移位
        public float degree; // 角度
        public float delayTime; // 延迟时间
        public float distance; // 距离
        public float speed; // 速度
        public string resourcePath; // 资源路径

        public float particleLayerFactor; // 粒子层级系数
        public int damageLength; //伤害框的个数
        public string damageBoxs; // 伤害模块ID(多个,区隔)

        public string toneId; // 调色板Id
        public string launchEffectName;
        public float parentShiftTime;
        public float parentShiftDelay;
        public float parentShift;
        public float gravityScale;
        public float rotationSpeed;
        public float recoil;
        public float recoilTime;
        public string remark;
        public bool groundRemain;
        public bool bombTouchGround;
        public bool openCollision;

        public void ChangeSpeedAndDegree(Vector3 startPoint, Vector3 endPoint, float BendFactor = 0.2f)
        {
            // Launch angle theta is the target's elevation bent toward vertical. For a level
            // target with BendFactor 0.2, angle 0 gives deltaTheta 18, so theta is 18 degrees.
            vector = endPoint - startPoint;
            angle = Vector3.Angle(new Vector3(vector.x, 0f, vector.z), vector);
            deltaTheta = (90f - angle) * BendFactor;

            theta = angle + deltaTheta;

            yy = ((2f * startPoint.y - 2f * endPoint.y) * startPoint.x +
                  (2f * endPoint.y * endPoint.x - 2f * startPoint.y * endPoint.x)) /
                 ((startPoint.x - endPoint.x) * (startPoint.x - endPoint.x));
            yy = Mathf.Abs(yy);
            criticalTheta = Mathf.Atan(yy) * 180f / Mathf.PI;

            g = -Physics2D.gravity.y; //重力加速
            w = endPoint.x - startPoint.x; //水平距离
            h = endPoint.y - startPoint.y; //垂直距离

            // Solves h = w tan(theta) - g w^2 / (2 vx^2) for vx. Example: w 10, h 0, g 9.81 and
            // theta 18 give vx about 12.3, vy about 4.0 and speed about 12.9. When the target sits
            // above the line at theta, the value under the root is negative and speed becomes NaN.
            if (w > 0)
            {
                velocityX = Mathf.Sqrt(g * w * w / (2f * w * Mathf.Tan(theta * Mathf.PI / 180) - 2f * h));
                degree = theta;
            }
            else
            {
                // A leftward target, or w of zero, uses the mirrored formula, which gives a
                // negative vx and a degree of -theta.
                velocityX = -Mathf.Sqrt(-g * w * w / (2f * w * Mathf.Tan(theta * Mathf.PI / 180) + 2f * h));
                degree = -theta;
            }

            velocityY = velocityX * Mathf.Tan(theta * Mathf.PI / 180);
            velocity = new Vector2(velocityX, velocityY);
            speed = velocity.magnitude;
        }

        private Vector3 vector;
        private float angle;
        private float deltaTheta;
        private float theta;
        private float yy;
        private float criticalTheta;
        private float g;
        private float w;
        private float h;
        private float velocityX;
        private float velocityY;
        private Vector2 velocity;

        public void ChangeDegreeAndRotation(Vector3 startPoint, Vector3 endPoint)
        {
            // Degree is the direction from start to end, counted from the +x axis over 0 to 360.
            // An end point to the right gives 0, up-right 45, left 180 and down-right 315, because
            // Vector3.Angle alone never exceeds 180.
            if (endPoint.y < startPoint.y)
            {
                degree = 360 - Vector3.Angle(startPoint - endPoint, Vector3.left);
            }
            else
            {
                degree = Vector3.Angle(startPoint - endPoint, Vector3.left);
            }
        }
    }
}
