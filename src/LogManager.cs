/*
 * Writes log messages to files at a rate of one per frame. AddLog queues a path and text under a
 * lock. A coroutine running for the object's lifetime takes at most one entry each frame and
 * appends it as a line. The This property creates the object on first use and keeps it across
 * scene loads.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;

public class LogManager :	MonoBehaviour 
{
	private class LogFileUnit
	{
		public LogFileUnit( string filePath, string message)
		{
			FilePath = filePath;
			Message = message;
		}

		public	string		FilePath;
		public  string		Message;
	}

	private static LogManager ms_this;
	public static LogManager This
	{
		get
		{
			if( ms_this == null)
			{
				// The object is also stored in GameMain.ms_LogManager.
				GameMain.ms_LogManager = new GameObject("LogManger");
				ms_this = GameMain.ms_LogManager.AddComponent<LogManager>();
				DontDestroyOnLoad( GameMain.ms_LogManager);
				
			}
			
			return ms_this; 
		}
	}

	Queue<LogFileUnit>	m_LogQeue		=	new Queue<LogFileUnit>();

	public void AddLog(string filePath, string strMessage)
	{
		// This uses the same lock as the writing loop, so adding and removing never overlap.
		lock (((ICollection)m_LogQeue).SyncRoot)
		{
			m_LogQeue.Enqueue(new LogFileUnit(filePath, strMessage));
		}
	}
	
	IEnumerator Start()
	{
		while (true)
		{
			lock (((ICollection)m_LogQeue).SyncRoot)
			{
				if (m_LogQeue.Count > 0)
				{		
					LogFileUnit unit = m_LogQeue.Dequeue();		
					try
					{
						using (StreamWriter sw = File.AppendText(unit.FilePath))
						{		
							sw.WriteLine(unit.Message);
							sw.Close();
						}
					}
					catch(System.Exception ex)
					{								
						// A failed write drops that entry and reports the exception to the Unity
						// log.
						Debug.LogError("Loging Manager Error.. Exeption : " + ex);		
					}
				}
			}
			
			yield return null;
		}
	}
}
