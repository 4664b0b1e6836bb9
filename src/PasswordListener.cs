/*
 * Collects lowercased input pieces into curPass, compares them with password, and raises
 * onSuccess, onError or onAdding. In Default mode the strings are compared once they are the same
 * length; with checkEachTime, entry fails as soon as curPass stops being a prefix of password.
 * Sequence mode always checks the prefix, and Awake records the leading run of the first character
 * so that one extra repeat right after that run is dropped instead of failing. Success and Error
 * each invoke their event and then clear curPass. DefaultInt and Debug only append and raise
 * onAdding.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

public class PasswordListener : Element
{
    /// <summary>
    /// Input is lowercased before it is compared, so an uppercase letter here can never be matched.
    /// </summary>
    public string password; // low case only!

    [SerializeField]
    [Tooltip("ForDebugOnly")]
    string curPass;

    public bool checkEachTime;
    public Mode mode;

    string firstSymbol; // for sequence mode
    int firstSymbolCount; // for sequence mode

    public EventTrigger.TriggerEvent onSuccess = new EventTrigger.TriggerEvent();
    public EventTrigger.TriggerEvent onError = new EventTrigger.TriggerEvent();
    public EventTrigger.TriggerEvent onAdding = new EventTrigger.TriggerEvent();

    public enum Mode
    {
        /// <summary>
        /// These are plain decimal values (zero, one, ten and a hundred), not bit flags.
        /// </summary>
        Default = 00,
        DefaultInt = 01,
        Sequence = 10,
        Debug = 100,
    }

    public string Password
    {
        get { return password; }
    }

    public string CurPass
    {
        get { return curPass; }
    }

    public void Awake()
    {
        switch (mode)
        {
            case Mode.Default:
                break;
            case Mode.Sequence:
                // get first symbol and their count from start password ("aaa1234" -> "a:3" or "abc1234" -> "a:1")
                if (password.Length > 0)
                {
                    char firstChar = password[0];
                    firstSymbolCount = 0;
                    for (int i = 0; i < password.Length; i++)
                    {
                        if (password[i] == firstChar)
                            firstSymbolCount++;
                        else
                            break;
                    }
                    // Example: with password "aab12", firstSymbolCount is 2 and firstSymbol is
                    // "a".
                    firstSymbol = firstChar.ToString(); // cast to string for easy compare
                }
                else
                {
                    Debug.LogWarning("]PasswordListener] password is empty!");
                }
                break;
            case Mode.Debug:
                break;
        }
    }

    public void Add(string value)
    {
        AddStringValue(value);
    }

    public void AddValue(Value value)
    {
        AddStringValue(value.String);
    }

    void AddStringValue(string value)
    {
        // The value is lowercased and appended before any check, so a multi-character value counts
        // as several symbols at once.
        curPass += value.ToLowerInvariant();
        switch (mode)
        {
            case Mode.Default:
                // With checkEachTime, any length other than the password's only tests the prefix;
                // at equal length the else branch does the full comparison. Without checkEachTime,
                // nothing is checked until the lengths match.
                if (checkEachTime && curPass.Length != password.Length)
                {
                    if (password.StartsWith(curPass) == false)
                    {
                        Error();
                        return;
                    }
                }
                else if (curPass.Length == password.Length)
                {
                    if (curPass == password)
                        Success();
                    else
                        Error();
                    return;
                }
                break;
            case Mode.Sequence:
                if (password.StartsWith(curPass) == false)
                {
                    // passed wrong combination of values
                    // if the entered symbol is the first symbol right after a run of it,
                    // drop it from curPass so the combination can be used for next tries

                    if (firstSymbolCount == curPass.Length - 1 && value == firstSymbol)
                        curPass = curPass.Remove(curPass.Length - 1);
                    else
                        Error();
                    return;
                }
                else
                {
                    if (curPass.Length == password.Length)
                    {
                        if (curPass == password)
                            Success();
                        else
                            Error();
                        return;
                    }
                }
                break;
            case Mode.Debug:
                break;
        }

        // Reached only when no check has ended the entry, so onAdding never fires in the same call
        // as onSuccess or onError.
        OnAdding();
    }

    public void Reset()
    {
        curPass = string.Empty;
    }

    public void Success()
    {
        // The event fires before Reset, so the log and any listeners still see the full curPass.
        OnSuccess();
        Reset();
    }

    public void Error()
    {
        OnError();
        Reset();
    }

    public void OnSuccess()
    {
        Log.log("[Password] OnSuccess: {0}", curPass);

        onSuccess.Invoke(null);
    }

    public void OnError()
    {
        Log.log("[Password] OnError: {0}", curPass);

        onError.Invoke(null);
    }

    public void OnAdding()
    {
        onAdding.Invoke(null);
    }
}
