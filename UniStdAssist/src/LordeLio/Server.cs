/*
 * Sends HTTP requests to the licence server and returns its raw JSON replies. Server builds each
 * URL from a base address plus one of its relative API paths, then sends either a form POST body
 * or a GET query string. SolveErrorMessage and ShowErrorMessage turn a reply whose "result" is
 * nonzero into a readable message. ServerResponse parses a reply once and offers typed lookups by
 * key.
 */
using System;
using System.Net;
using System.Text;
using System.IO;
using System.Net.NetworkInformation;
using System.Security.Cryptography;
using Newtonsoft.Json.Linq;
using System.Collections;
using System.Collections.Generic;

namespace LordeLio
{
    public class Server
    {
        /// <summary>
        /// The base address is the first line of LicenseServer.txt beside the executable, when that
        /// file exists and can be read; otherwise the built-in default is used. An empty file makes
        /// ReadLine return null, which is returned as is. API paths are appended directly, so the
        /// base must end with a slash.
        /// </summary>
        private static string ServerURL
        {
            get
            {
                string sFilePath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "LicenseServer.txt");
                if (File.Exists(sFilePath))
                {
                    try
                    {
                        StreamReader srFile = new StreamReader(sFilePath);
                        string sServer = srFile.ReadLine();
                        srFile.Close();
                        return sServer;
                    }
                    catch
                    {
                    }
                }

                // either read user config file or use default server
                return "http://licensing.example:80/";
            }
        }

        /// <summary>
        /// Relative API paths, written without a leading slash because they are appended to a base
        /// that ends in one.
        /// </summary>
        public static string APIUserLogin = "mivoza/software/user/login";
        public static string APIUserLogout = "mivoza/software/user/logout";
        public static string APIPayPalAssist = "api/paypal/assistant/paylicensefee";
        public static string APIPayPalTRF = "api/paypal/create/software/paylicensefee";
        public static string APIProdInfo = "v1/api/software/query-product-info";

        /// <summary>
        /// The body is sent exactly as given, with no URL-encoding. ContentLength is the UTF-8 byte
        /// count, not the character count, so "é" counts as 2. A non-empty server argument replaces
        /// ServerURL. Network failures and HTTP error statuses surface as exceptions from
        /// GetRequestStream or GetResponse, which callers catch.
        /// </summary>
        public static string SendPostRequest(string api, string post, string server = null)
        {
            byte[] byteArray = Encoding.UTF8.GetBytes(post);
            string url = (string.IsNullOrEmpty(server)) ? ServerURL + api : server + api;
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
            request.Method = "POST";
            request.ContentType = "application/x-www-form-urlencoded";
            request.ContentLength = byteArray.Length;
            Stream dataStream = request.GetRequestStream();
            dataStream.Write(byteArray, 0, byteArray.Length);
            dataStream.Close();
            WebResponse response = request.GetResponse();
            dataStream = response.GetResponseStream();
            StreamReader reader = new StreamReader(dataStream);
            string sResponse = reader.ReadToEnd();
            reader.Close();
            dataStream.Close();
            response.Close();
            return sResponse;
        }

        /// <summary>
        /// The query is appended after "?" unchanged, and a null or empty query leaves the URL
        /// without one. Example: api "v1/x" with query "product=A" gives base + "v1/x?product=A".
        /// </summary>
        public static string SendGetRequest(string api, string query = null, string server = null)
        {
            string url = (string.IsNullOrEmpty(server)) ? ServerURL : server;
            url += api;
            if (!string.IsNullOrEmpty(query)) url += "?" + query;
            
            WebResponse response = ((HttpWebRequest)WebRequest.Create(url)).GetResponse();
            Stream dataStream = response.GetResponseStream ();
			StreamReader sr = new StreamReader (dataStream);
			string sResponse = sr.ReadToEnd ();
			sr.Close ();
			dataStream.Close ();
			response.Close ();
            return sResponse;
        }

        /// <summary>
        /// Returns false when "result" is 0, which callers treat as success. Otherwise it builds
        /// sErrMsg from "message", adds "detail" in parentheses on a new line when present, and
        /// returns true.
        /// </summary>
        public static bool SolveErrorMessage(string resp, out string sErrMsg)
        {
            sErrMsg = null;
            JObject o = JObject.Parse(resp);
            if ((int)o["result"] == 0) return false;
            JToken tDetail;
            if (o.TryGetValue("detail", out tDetail))
            {
                sErrMsg = (string)o["message"] + "\n(" + tDetail.ToString() + ")";
            }
            else
            {
                sErrMsg = (string)o["message"];
            }
            return true;
        }

        /// <summary>
        /// Uses the same test as SolveErrorMessage but shows the error in a message box; true means
        /// an error was reported.
        /// </summary>
        public static bool ShowErrorMessage(string resp)
        {
            string sErrMsg;
            if (!SolveErrorMessage(resp, out sErrMsg)) return false;
            System.Windows.Forms.MessageBox.Show(sErrMsg, "Server Responce Error", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
            return true;
        }

        public static bool ShowPayPalErrorMessage(string resp)
        {
            JObject o = JObject.Parse(resp);
            int nPayLink = (int)o["payment link"];
            return false;
        }
    }

    /// <summary>
    /// Wraps one parsed JSON reply; the constructor throws on text that is not a JSON object.
    /// </summary>
    public class ServerResponse
    {
        JObject response;

        public ServerResponse(string response)
        {
            this.response = JObject.Parse(response);
        }

        /// <summary>
        /// Returns null when the key is missing or its value is not an array; otherwise each
        /// element is cast to string, in order.
        /// </summary>
        public string[] GetTokenStringArray(string key)
        {
            JToken jArray = response[key];
            if (jArray == null || jArray.GetType() != typeof(JArray)) return null;
            ArrayList list = new ArrayList();
            foreach (var item in jArray.Children())
            {
                list.Add((string)item);
            }
            return (string[])list.ToArray(typeof(string));
        }

        public int GetTokenInt(string key)
        {
            return (int)response[key];
        }

        public string GetTokenString(string key)
        {
            // A missing key, a JSON null and an empty string all come back as "".
            if (string.IsNullOrEmpty((string)response[key])) return "";
            return (string)response[key];
        }

        /// <summary>
        /// Collects the name/value pairs of the object under key, taking each value as its ToString
        /// text and skipping children that are not properties. Returns null rather than an empty
        /// list when no pair is found.
        /// </summary>
        public List<KeyValuePair<string, string>> GetTokenPropertyList(string key)
        {
            List<KeyValuePair<string, string>> list = null;
            JToken jProperties = response[key];
            foreach (var item in jProperties.Children())
            {
                if (item.GetType() != typeof(JProperty)) continue;
                if (list == null) list = new List<KeyValuePair<string, string>>();
                JProperty jpty = (JProperty)item;
                list.Add(new KeyValuePair<string,string>(jpty.Name, jpty.Value.ToString()));
            }
            return list;
        }

        /// <summary>
        /// Any failed conversion, including a missing key, returns 0, so a failure cannot be told
        /// apart from a stored zero.
        /// </summary>
        public ulong GetTokenUInt64(string key)
        {
            try
            {
                return (ulong)response[key];
            }
            catch
            {
                return 0;
            }
        }
    }
}
