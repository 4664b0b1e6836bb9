/*
 * Sends analytics events to Flurry, with the session replicating data to Unity Analytics. Init
 * must run first: it starts the session, then creates the shared dictionary that the string-pair
 * LogEvent overload refills on every call. Other logging methods pass names or their own
 * dictionaries straight through, and timed events are opened and closed by name.
 */
using System.Collections.Generic;
using UnityEngine;
using TORVONO;


public class AnalyticsManager : Singleton<AnalyticsManager> {

    /// <summary>
    /// Use ONLY for string collections values
    /// </summary>
    private Dictionary<string,string> dict;


    public void Init() {
        InitFlurry();
        // Capacity 2 matches the most pairs the params overload ever adds; until this line runs,
        // that overload fails on a null dictionary.
        dict = new Dictionary<string, string>( 2 );
    }

    /// <summary>
    /// Starts the Flurry analytics session.
    /// </summary>
    private void InitFlurry() {
        try {
            FlurryAnalytics.Instance.replicateDataToUnityAnalytics = true;
            FlurryAnalytics.Instance.StartSession( "ios_api_key", "FLURRY_API_KEY" , true );
            // Uses the single-argument overload, which does not touch dict, so logging here is
            // fine before dict exists.
            Inst.LogEvent( "Flurry_Started" );
        }
        catch( System.Exception e ) {
            Debug.LogError( "Error_Flurry_OnStart: Error when flurry initializing \n" + e.StackTrace );
            Inst.LogError( "Error_Flurry_OnStart", "error when flurry initializing", e );
        }
    }

    public void LogEvent( string eventName ) {
        FlurryAnalytics.Instance.LogEvent( eventName );
    }

    public void BeginLogEvent( string value ) {
        FlurryAnalytics.Instance.LogEvent( value, true );
    }

    public void EndLogEvent( string value ) {
        FlurryAnalytics.Instance.EndTimedEvent( value, null );
    }

    public void LogEvent( string eventName, Dictionary<string, string> parameters ) {
        FlurryAnalytics.Instance.LogEventWithParameters( eventName, parameters );
    }

    /// <summary>
    /// Reuses one cleared dictionary per call, so the pairs from the previous call are gone. For
    /// example, ("Dialog_RateUs_Show", "src", "menu") sends {src: menu}. Any count other than 2 or
    /// 4 throws, and a repeated key in the 4-value form makes Dictionary.Add throw.
    /// </summary>
    public void LogEvent( string eventName, params string[] parameters ) {
        dict.Clear();

        if( parameters.Length == 2 ) {
            dict.Add( parameters[0], parameters[1] );
        }
        else if( parameters.Length == 4 ) {
            dict.Add( parameters[0], parameters[1] );
            dict.Add( parameters[2], parameters[3] );
        }
        else {
            throw new System.Exception( string.Format(
                "LogEvent must be contains 2 or 4 parameters. (EventName: {0})", eventName
            ) );
        }


        LogEvent( eventName, dict );
    }

    public void LogError( string errorID, string message, object exception ) {
        // The message becomes the parameter key and exception.ToString() its value, so exception
        // must not be null.
        FlurryAnalytics.Instance.LogEventWithParameters( errorID, new Dictionary<string, string>() { { message, exception.ToString() } } );
    }
}
