/*
 * Forwards messages and format strings unchanged to Unity's Debug log.
 */
using UnityEngine;

public class LogManager : Singleton< LogManager > {

    public void Log(object s) {
	    Debug.Log(s);
    }

    public void LogFormat(string s, params object[] args) {
        Debug.LogFormat(s, args);
    }
}
