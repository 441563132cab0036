/*
 * Queues named design events, with or without a float value, in one static payload, and Update
 * sends them to a server as gzip-compressed JSON, one request at a time. Start waits for the build
 * stamp, stores its revision as the build number and turns collection off for a negative one, then
 * waits for the profile manager and assigns a per-player id. Sending waits until both build and id
 * are set, so events queued earlier simply accumulate. A "dnc" reply with status 200 turns
 * collection off for good: new events are ignored and nothing more is sent.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Networking;
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.IO.Compression;

public class AnalyticsManager : MonoBehaviour, IGlobalSingleton
{
    /// <summary>
    /// Set in Awake and cleared in OnDestroy; only HasInstance reads it.
    /// </summary>
    static AnalyticsManager m_instance;

    /// <summary>
    /// One valued event; JsonUtility serializes its public fields k and v.
    /// </summary>
    [Serializable]
    class KeyValue
    {
        public string k;
        public float v;
    }

    /// <summary>
    /// Serialized whole by JsonUtility, so build and id go out with every send while the two lists
    /// are cleared after each snapshot.
    /// </summary>
    [Serializable]
    class EventPayload
    {
        public int build;
        public string id; // Unique identifier for this player.
        public List<string> events = new List<string>();
        public List<KeyValue> eventValues = new List<KeyValue>();
    }

    /// <summary>
    /// Static, so NewDesignEvent can queue events before an instance exists; they go out only once
    /// an instance's Update runs.
    /// </summary>
    static EventPayload s_current = new EventPayload();
    static bool s_enabled = true; // Do Not Collect flag.
    /// <summary>
    /// Non-null while Send runs; Update starts no new send until Send sets it back to null.
    /// </summary>
    Coroutine m_sendRoutine;

    void Awake()
    {
        m_instance = this;
    }

    void OnDestroy()
    {
        m_instance = null;
    }

    IEnumerator Start()
    {
        // Wait for build stamp and profile to load.
        while (BuildStampManager.Instance == null ||
               BuildStampManager.Instance.Stamp == null)
        {
            yield return null;
        }

        // Set build value, but if it's invalid, disable the manager.
        int build = BuildStampManager.Instance.Stamp.SvnRevision;
        s_current.build = build;

        // Only a negative build disables collection; a zero build leaves it enabled, but Update
        // holds events back while build is 0.
        if (build < 0)
        {
            s_enabled = false;
            yield break;
        }

        // Wait for ProfileManager.
        while (ProfileManager.Instance == null)
        {
            yield return null;
        }
        
        ProfileManager profileManager = ProfileManager.Instance;
        if (profileManager.ProfileCollection != null)
        {
            SetId();
        }
        else
        {
            // Declared null first so the lambda can refer to itself and unsubscribe, making SetId
            // run once on the first load completion.
            System.Action onLoadCompletedHander = null;
            onLoadCompletedHander = () =>
            {
                profileManager.OnLoadComplete -= onLoadCompletedHander;
                SetId();
            };

            profileManager.OnLoadComplete += onLoadCompletedHander;
        }
    }

    void SetId()
    {
        Fentera.Data.KeyData keyData = ProfileManager.Instance.ProfileCollection.GlobalKeyData;

        // An id stored under this key is reused; otherwise a new GUID is generated and written
        // there, so later reads of the key data return the same id.
        string key = "ghettolytics_id";
        if (keyData.HasStringKey(key))
        {
            s_current.id = keyData.GetString(key);
        }
        else
        {
            string newId = System.Guid.NewGuid().ToString();
            keyData.SetString(key, newId);
            s_current.id = newId;
        }
    }

    public bool HasInstance
    {
        get
        {
            return m_instance != null;
        }
    }

    /// <summary>
    /// Events without a value go to the events list; calls after collection is disabled are
    /// dropped.
    /// </summary>
    public static void NewDesignEvent(string a_eventName)
    {
        if (!s_enabled)
        {
            return;
        }

        s_current.events.Add(a_eventName);
    }

    public static void NewDesignEvent(string a_eventName, float a_eventValue)
    {
        if (!s_enabled)
        {
            return;
        }

        s_current.eventValues.Add(new KeyValue()
        {
            k = a_eventName,
            v = a_eventValue
        });
    }

    void Update()
    {
        if (!s_enabled)
        {
            return;
        }

        // Send events if no send is in progress.
        if (m_sendRoutine == null)
        {
            if (s_current.events.Count > 0 || s_current.eventValues.Count > 0)
            {
                // Events stay queued rather than dropped while the build is 0 or the id is not yet
                // set.
                if (s_current.build != 0 && // Can't have invalid build in payload.
                    !string.IsNullOrEmpty(s_current.id)) // Must have an id.
                {
                    // Prepare payload and clear current data.
                    string currentAsJson = JsonUtility.ToJson(s_current);
                    s_current.events.Clear();
                    s_current.eventValues.Clear();

                    // Start routine to send json to server.
                    m_sendRoutine = StartCoroutine(Send(currentAsJson));
                }
            }
        }
    }

    IEnumerator Send(string a_currentAsJson)
    {
        string url = "http://203.0.113.10:8080/post/v1"; // Production

        // The gzip stream and writer are disposed before ToArray so the compressed data is flushed
        // and complete; ToArray still works after the MemoryStream is closed.
        using (MemoryStream stream = new MemoryStream())
        {
            using (GZipStream gzip = new GZipStream(stream, System.IO.Compression.CompressionMode.Compress))
            {
                using (BinaryWriter writer = new BinaryWriter(gzip))
                {
                    byte[] bytes = Encoding.UTF8.GetBytes(a_currentAsJson);
                    // BinaryWriter.Write(byte[]) writes the raw bytes with no length prefix, so
                    // the body is exactly the gzip of the UTF-8 JSON.
                    writer.Write(bytes);
                }
            }

            UnityWebRequest webRequest = new UnityWebRequest(url);
            webRequest.method = UnityWebRequest.kHttpVerbPOST;
            webRequest.SetRequestHeader("Content-Encoding", "gzip");
            webRequest.uploadHandler = new UploadHandlerRaw(stream.ToArray());
            webRequest.downloadHandler = new DownloadHandlerBuffer();
            webRequest.uploadHandler.contentType = "application/json";

            UnityWebRequestAsyncOperation sendOperation = webRequest.SendWebRequest();
            yield return sendOperation;

            // Only a 200 reply whose body is "dnc" changes state; failed or other replies are
            // ignored and that payload is not resent.
            if (sendOperation.isDone &&
                sendOperation.webRequest.responseCode == 200 &&
                sendOperation.webRequest.downloadHandler.text == "dnc")
            {
                // Indicate that we received a do not collect response from the server.
                // The manager will no longer send to the server if this is false.
                s_enabled = false;
            }
        }

        // Cleared whatever the outcome so Update can start the next send.
        m_sendRoutine = null;
    }
}
