// Stand-in for the iCloud key-value store plug-in (values kept in memory) and its device dialog
// (printed; the host answers it).
using System;
using System.Collections.Generic;

/// <summary>
/// The key-value store. Its answers come at once, through the two static events.
/// </summary>
public class iCloudManager
{
    public static event Action<ISN_Result> OnCloundInitAction;
    public static event Action<iCloudData> OnCloudDataReceivedAction;

    static iCloudManager _instance;
    static readonly Dictionary<string, float> store = new Dictionary<string, float>();

    public static iCloudManager instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new iCloudManager();
            }
            return _instance;
        }
    }

    public void init()
    {
        OnCloundInitAction?.Invoke(new ISN_Result(true));
    }

    /// <summary>
    /// Answers with the stored value, or empty data when the key is not stored.
    /// </summary>
    public void requestDataForKey(string key)
    {
        iCloudData data = store.TryGetValue(key, out float value) ? new iCloudData(key, value) : new iCloudData(key);
        OnCloudDataReceivedAction?.Invoke(data);
    }

    public void setFloat(string key, float value)
    {
        store[key] = value;
        Console.WriteLine("[icloud] " + key + " = " + value);
    }

    internal static void Reset()
    {
        _instance = null;
        store.Clear();
        OnCloundInitAction = null;
        OnCloudDataReceivedAction = null;
    }
}

public class ISN_Result
{
    public bool IsSucceeded { get; private set; }

    public ISN_Result(bool IsResultSucceeded)
    {
        IsSucceeded = IsResultSucceeded;
    }
}

/// <summary>
/// A key's value as read from the store; IsEmpty when the key is not stored.
/// </summary>
public class iCloudData
{
    public string key { get; private set; }
    public float floatValue { get; private set; }
    public bool IsEmpty { get; private set; }

    public iCloudData(string key)
    {
        this.key = key;
        IsEmpty = true;
    }

    public iCloudData(string key, float value)
    {
        this.key = key;
        floatValue = value;
    }
}

public enum IOSDialogResult { YES, NO }

/// <summary>
/// A yes / no question to the player. It prints the question and stays pending until the host
/// calls Answer.
/// </summary>
public class IOSDialog
{
    static IOSDialog pending;

    public event Action<IOSDialogResult> OnComplete;

    public static IOSDialog Create(string title, string message)
    {
        Console.WriteLine("[dialog] " + title + ": " + message + " (answer yes|no)");
        pending = new IOSDialog();
        return pending;
    }

    /// <summary>
    /// Answers the pending dialog; false when there is none.
    /// </summary>
    public static bool Answer(IOSDialogResult result)
    {
        IOSDialog dialog = pending;
        if (dialog == null)
        {
            return false;
        }
        pending = null;
        dialog.OnComplete?.Invoke(result);
        return true;
    }

    internal static void Reset()
    {
        pending = null;
    }
}
