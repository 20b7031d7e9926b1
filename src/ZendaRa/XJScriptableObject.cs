/*
 * ScriptableObject base whose Init runs after the framework loads each asset.
 */
using UnityEngine;

namespace ZendaRa
{
    public class XJScriptableObject : ScriptableObject{

        public virtual void Init(){
            
        }

    }
}
