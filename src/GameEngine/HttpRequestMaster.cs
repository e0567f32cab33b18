using System;
using System.Collections;
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;

namespace GameEngine
{
    /// <summary>
    /// A reply of the game's server, read from its JSON fields.
    /// </summary>
    public class ServerResponce
    {
        public virtual void Apply(Hashtable hash)
        {
        }
    }

    /// <summary>
    /// Posts requests to the game's server and hands the reply back on a later frame.
    /// </summary>
    public class HttpRequestMaster : MonoBehaviour
    {
        /// <summary>
        /// The server's address, ending in '/'; the path of each request follows it.
        /// </summary>
        [SerializeField]
        private string server;

        private static HttpRequestMaster instance;

        void Awake()
        {
            instance = this;
        }

        /// <summary>
        /// A failed request, or a reply that reports an error, goes to onError.
        /// </summary>
        public static void Request<T>(string path, Dictionary<string, object> fields, Action<T> onResponse, Action<ServerResponce> onError) where T : ServerResponce, new()
        {
            instance.StartCoroutine(instance.Send(path, fields, onResponse, onError));
        }

        private IEnumerator Send<T>(string path, Dictionary<string, object> fields, Action<T> onResponse, Action<ServerResponce> onError) where T : ServerResponce, new()
        {
            var form = new WWWForm();
            foreach (var field in fields)
            {
                form.AddField(field.Key, field.Value.ToString());
            }

            var www = new WWW(server + path, form);
            yield return www;

            if (www.error != null)
            {
                Debug.Log(path + ": " + www.error);
                onError(null);
                yield break;
            }

            var response = new T();
            response.Apply(JsonConvert.DeserializeObject<Hashtable>(www.text));
            onResponse(response);
        }
    }
}
