using UnityEngine;
using System;
using System.IO;

public class Logger : MonoBehaviour {

	[SerializeField]
	private bool 	ByHour					= false;

	[SerializeField]
	private bool 	ByDate 					= true;

	/// <summary>
	/// The size of the log file.
	/// </summary>
	[SerializeField]
	private long 	LogFileSize 			= 1048576L; // 1 MB

	/// <summary>
	/// The log dir.
	/// </summary>
	[SerializeField]
	private string	LogDirectory 			= "Log";

	/// <summary>
	/// The name of the file.
	/// </summary>
	[SerializeField]
	private string	FileName 				= "FileName";

	/// <summary>
	/// The extension of the file.
	/// </summary>
	[SerializeField]
	private string	FileExt 				= ".log";

	[SerializeField]
	private string	ClassName 				= "ClassName";

	/// <summary>
	/// The persistent dir.
	/// </summary>
	[SerializeField]
	private string 	persistentLogDir;

	[SerializeField]
	private string	PreviousMsg 			= string.Empty;
	
	private string _LastProcessedDate_yyyyMMdd;

	public string LastProcessedDate_yyyyMMdd{
		get{
			return _LastProcessedDate_yyyyMMdd;
		}
	}

	private string _LastProcessedHour_HH;
	
	public string LastProcessedHour_HH{
		get{
			return _LastProcessedHour_HH;
		}
	}
	
	/// <summary>
	/// This only writes PlayerPrefs. LastProcessedDate_yyyyMMdd reads the value loaded in Awake, so
	/// it keeps the old value until the next Awake.
	/// </summary>
	public void SetLastProcessedDate (string date_yyyyMMdd){		
		PlayerPrefs.SetString("Log_ClassName_LastProcessedDate", date_yyyyMMdd);
	}
	
	public void SetLastProcessedHour (string hour_HH){		
		PlayerPrefs.SetString("Log_ClassName_LastProcessedHour", hour_HH);
	}

	public string NextLogMsg{
		set{
			WritePureLog(value);
			PreviousMsg = value;
		}
	}

	[ContextMenu("TestLog")]
	private void TestLog(){
		// TestLog sets the path only for this one call and puts the previous one back afterwards.
		string previousLogDir = persistentLogDir;
		persistentLogDir = Application.persistentDataPath + "/" + LogDirectory;
		NextLogMsg = PreviousMsg;
		persistentLogDir = previousLogDir;
	}

	private void Awake () {
		persistentLogDir = Application.persistentDataPath + "/" + LogDirectory;
		Debug.Log("persistentLogDir: "+persistentLogDir);
		if(!Directory.Exists(persistentLogDir)){
			Directory.CreateDirectory(persistentLogDir);
		}
		_LastProcessedDate_yyyyMMdd = PlayerPrefs.GetString("Log_ClassName_LastProcessedDate");
		_LastProcessedHour_HH = PlayerPrefs.GetString("Log_ClassName_LastProcessedHour");
	}

	private void WritePureLog (string fullMessage) {
		// Create a writer and open the file:
		DateTime now = DateTime.Now;
		Debug.Log(now);

		// Without ByDate, files go straight into persistentLogDir, which already ends with LogDirectory.
		String logFileDir = persistentLogDir;
		if(ByDate){
			logFileDir = persistentLogDir+"/"+now.ToString("yyyyMMdd");
		}
		if(!Directory.Exists(logFileDir)){
			Directory.CreateDirectory(logFileDir);
		}
		Debug.Log("logFileDir: "+logFileDir);
	
		String logFilePath = logFileDir+"/"+FileName+this.FileExt;
		if(ByHour){
			logFilePath = logFileDir+"/"+FileName+DateTime.Now.ToString("HH")+this.FileExt;
		}
		// A file is rolled over only when it is already over LogFileSize before this write, so
		// each file can exceed the limit by one message. With the default 1048576 bytes (1 MB),
		// the full file is renamed to FileName_yyyyMMdd HHmmss plus the extension, and an empty
		// file takes its old name.
		if (!File.Exists(logFilePath)) {
		    // Create a file to write to.
		    using (FileStream fs = File.Create(logFilePath)) {}
		} 
		else{
			FileInfo fileInfo = new FileInfo(logFilePath);
			if(fileInfo.Length > this.LogFileSize){
				File.Move( logFilePath, logFileDir+"/"+this.FileName+"_"+now.ToString("yyyyMMdd HHmmss")+FileExt );
				// Create a file to write to.
			    using (FileStream fs = File.Create(logFilePath)) {}
			}
			
		}

		StreamWriter sw = File.AppendText(logFilePath);
		sw.WriteLine(fullMessage);
		Debug.Log(fullMessage);
		sw.Flush();
		sw.Close();		
	}

	public delegate void LineProcessHandler(string line);

	/// <summary>
	/// Processs the log file.
	/// </summary>
	[ContextMenu("TestProcessLogFile")]
	private void TestProcessLogFile(){
		ProcessLogFile(
			new LineProcessHandler((string line) =>{
				Debug.Log(line);
			}), DateTime.Now
		);		
	}

	/// <summary>
	/// Builds the same path as WritePureLog for the given dateTime. Files already renamed by
	/// rollover are never read.
	/// </summary>
	public void ProcessLogFile(LineProcessHandler handler, DateTime dateTime){
		String logFileDir = persistentLogDir;
		if(ByDate){
			logFileDir = persistentLogDir+"/"+dateTime.ToString("yyyyMMdd");
		}
		if(!Directory.Exists(logFileDir)){
			Directory.CreateDirectory(logFileDir);
		}
	
		String logFilePath = logFileDir+"/"+FileName+this.FileExt;
		if(ByHour){
			logFilePath = logFileDir+"/"+FileName+dateTime.ToString("HH")+this.FileExt;
		}

		StreamReader sr = null;
		if (File.Exists(logFilePath)) {
		    sr = new StreamReader(logFilePath);
		} 
		else{
			Debug.LogError("File not exist: "+logFilePath);
		}

		if(sr == null){
			return;
		}
		
		string line = string.Empty;
		while( (line=sr.ReadLine())!=null){
			handler(line);
		}

		sr.Close();		
	}
}
