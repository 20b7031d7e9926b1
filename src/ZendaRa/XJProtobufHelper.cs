/*
 * Base class for data persisted in a file. Initialize builds a path under persistentDataPath, then
 * calls WriteToProtobuf if no file exists there, or ReadFromProtobuf otherwise.
 */
using System;
using System.IO;

namespace ZendaRa{
	[Serializable]
	public class XJProtobufHelper {

		protected string protobufFilePath;

		public XJProtobufHelper(){

		}
		public virtual void Init(){
			
		}

		protected void Initialize( string fileName ){
            protobufFilePath = UnityEngine.Application.persistentDataPath + "/" + fileName;
			if (!File.Exists (protobufFilePath)) {
				WriteToProtobuf ();
			} else {
				ReadFromProtobuf ();
			}
		}

		public virtual void ReadFromProtobuf(){
			
		}

		public virtual void WriteToProtobuf(){

		}
    }
}
