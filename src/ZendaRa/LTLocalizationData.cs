/*
 * Holds one language's key-to-text table. FromJsonData fills it from a LitJson object. ToString
 * writes it back as one flat JSON-style object, with LanguageType first and then every entry.
 */
using UnityEngine;
using LitJson;
using System.Collections.Generic;

namespace ZendaRa
{
public class LTLocalizationData
{
	public string LanguageType;
	public Dictionary<string,string> LanguageData = new Dictionary<string, string>();
	public override string ToString ()
	{
		string output = "{\"LanguageType\":\"" + LanguageType + "\"";
		var languageKeys = new List<string> (LanguageData.Keys);
		for (int i = 0; i < languageKeys.Count; i++) {
			var key = languageKeys [i];
			output += ",\"" + key + "\":\"" + LanguageData [languageKeys [i]] + "\"";
		}
		output += "}";
		return output;
	}

	public void FromJsonData(JsonData jd){
		Dictionary<string, JsonData> dic = (Dictionary<string, JsonData>)jd.ValueAsObject ();
		foreach(KeyValuePair<string, JsonData> item in dic){
			// Dictionary.Add throws if a key already exists, so loading a second object with an
			// overlapping key into the same instance fails.
			LanguageData.Add (item.Key, item.Value.ValueAsString ());
		}
	}
}
}
