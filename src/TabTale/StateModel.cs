using System;
using System.IO;
using LitJson;
using UnityEngine;

namespace TabTale
{
	/// <summary>
	/// Keeps one IStateData in _data, saved as JSON to a file named after its GetStateName() in
	/// Application.persistentDataPath. The saved data is loaded back when the model is created; a
	/// missing or unreadable file gives a new T.
	/// </summary>
	public class StateModel<T> where T : IStateData, new()
	{
		protected T _data;

		public StateModel()
		{
			_data = Load();
		}

		public void Save()
		{
			string path = GetFilePath();
			Directory.CreateDirectory(Path.GetDirectoryName(path));
			File.WriteAllText(path, JsonMapper.ToJson(_data));
		}

		private T Load()
		{
			string path = GetFilePath();
			if (File.Exists(path))
			{
				try
				{
					T data = JsonMapper.ToObject<T>(File.ReadAllText(path));
					if (data != null)
					{
						Debug.Log("StateModel loaded " + data.ToLogString());
						return data;
					}
				}
				catch (Exception e)
				{
					Debug.LogError("StateModel could not read " + path + ": " + e.Message);
				}
			}
			return new T();
		}

		private static string GetFilePath()
		{
			return Path.Combine(Application.persistentDataPath, new T().GetStateName() + ".json");
		}
	}
}
