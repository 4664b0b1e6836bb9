/*
 * Static logger that sends each message to the Unity console when Config.LogToConsole is set and
 * to the on-screen debug panel when Config.Debug is set. Pieces collected with continueLine and
 * endLine sit in a shared buffer until printLines emits them as one message and clears it. The
 * panel text is rebuilt from a rolling buffer of timestamped entries.
 */
using System.Text;
using UnityEngine;

using System;

public class Log {

	private static StringBuilder lineSB = new StringBuilder();
	private static StringBuilder guiTextSB = new StringBuilder();

	public static void log(object o){
		logBase (o == null ? "Null" : o.ToString());
	}

	public static void log(string s){
		logBase(s);
	}

	public static void log(Component component,string s){
		logBase(string.Format ("[{0}] {1}",component.name,s));
	}
	public static void log(string s,params object[] args){
		logBase(string.Format (s,args));
	}
	public static void tag(string tag,string s){
		logBase (s,tag);
	}
	public static void tag(string tag,string s,params object[] args){
		logBase (string.Format (s,args),tag);
	}
	/// <summary>
	/// The two outputs are checked independently, so a message can go to neither, one or both.
	/// </summary>
	private static void logBase(string s, string tag = null){
		if (Config.LogToConsole) {
			printToConsole (s,tag);
		}

		if (Config.Debug) {
			printToGUI (s,tag);
		}
	}

	public static void warning(Component component, string s)
	{
		warning(string.Format("[{0}] {1}", component, s));
	}

	public static void warning(string s)
	{
		if (Config.LogToConsole)
		{
			Debug.LogWarning(s);
		}
		if (Config.Debug)
		{
			printToGUI(string.Format("<color=#ffff00ff>< WARNING >\n{0}", s));
		}
	}

	public static void error(string s)
	{
		if (Config.LogToConsole)
		{
			Debug.LogError(s);
		}
		if (Config.Debug)
		{
			printToGUI(string.Format("<color=#ff0000ff>< ERROR >\n{0}", s));
		}
	}

	/// <summary>
	/// The console gets the full exception, the panel only its message.
	/// </summary>
	public static void exception(Exception exception)
	{
		if (Config.LogToConsole)
		{
			Debug.LogException(exception);
		}
		if (Config.Debug)
		{
			printToGUI(string.Format("<color=#a52a2aff>< EXCEPTION >\n{0}", exception.Message));
		}
	}

	public static void continueLine(object o){
		continueLine (o != null ? o.ToString () : "null");
	}
	public static void continueLine(string s){
		lineSB.Append (s);
	}
	public static void endLine(object o){
		endLine (o != null ? o.ToString () : "null");
	}
	public static void endLine(string s){
		lineSB.Append (s).Append("\n");
	}

	public static void printLines(){
		logBase (lineSB.ToString());
		lineSB.Length = 0;
	}

	public Log(){}

	/// <summary>
	/// Tagged output reads "[tag] message".
	/// </summary>
	private static void printToConsole(string str, string tag = null){
		if (tag == null) {
			Debug.Log (str);
		} else {
			Debug.LogFormat ("[{1}] {0}", str,tag);
		}
	}
	private static void printToGUI(string s, string tag = null){

		DateTime now = DateTime.Now;

		guiTextSB.AppendLine();
		if (tag != null) {
			// The timestamp is minutes.seconds.milliseconds; the hour is not shown.
			guiTextSB.AppendFormat ("<size=15>{0}.{1:D2}.{2:D3} [{4}] </size>{3}", now.Minute, now.Second, now.Millisecond,s,tag);
		} else {
			guiTextSB.AppendFormat ("<size=15>{0}.{1:D2}.{2:D3}: </size>{3}", now.Minute, now.Second, now.Millisecond,s);
		}
		// Past 8000 characters, text up to and including the first line break is cut, once per
		// call; since each entry begins with a line break, the first cut removes only that leading
		// break.
		if (guiTextSB.Length > 8000) {
			int count = guiTextSB.ToString ().IndexOf ('\n')+1;
			guiTextSB.Remove (0,count);
		}
		// Requires the GUIManager singleton and its debug panel to exist whenever Config.Debug is
		// on.
		Singleton<GUIManager>.Inst.controller.debugPanel.logText.text = guiTextSB.ToString();
	}
}
