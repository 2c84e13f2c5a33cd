// Stand-in for the Facebook sign-in SDK: no network; the host names the person who signs in
// (FB.SetUser) or makes the person cancel (FB.CancelNextLogin), and the profile request answers
// with that person's first name and id.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Facebook.Unity
{
    public delegate void InitDelegate();

    public delegate void HideUnityDelegate(bool isUnityShown);

    public delegate void FacebookDelegate<T>(T result) where T : IResult;

    public interface IResult
    {
        string Error { get; }
        IDictionary<string, object> ResultDictionary { get; }
    }

    public interface ILoginResult : IResult
    {
    }

    public interface IGraphResult : IResult
    {
    }

    public enum HttpMethod
    {
        GET,
        POST,
        DELETE
    }

    internal class StandInResult : ILoginResult, IGraphResult
    {
        public StandInResult(string error, IDictionary<string, object> resultDictionary)
        {
            Error = error;
            ResultDictionary = resultDictionary;
        }

        public string Error { get; private set; }
        public IDictionary<string, object> ResultDictionary { get; private set; }
    }

    public static class FB
    {
        private static bool hasUser;
        private static string userFirstName;
        private static string userId;
        private static bool cancelNextLogin;

        public static bool IsLoggedIn { get; private set; }

        // Host hook: the person who signs in. alreadyLoggedIn makes IsLoggedIn true from the start.
        public static void SetUser(string firstName, string id, bool alreadyLoggedIn = false)
        {
            hasUser = true;
            userFirstName = firstName;
            userId = id;
            IsLoggedIn = alreadyLoggedIn;
        }

        // Host hook: the person closes the next sign-in dialog without signing in.
        public static void CancelNextLogin()
        {
            cancelNextLogin = true;
        }

        // Host hook: no user, logged out.
        public static void Reset()
        {
            cancelNextLogin = false;
            hasUser = false;
            userFirstName = null;
            userId = null;
            IsLoggedIn = false;
        }

        public static void Init(InitDelegate onInitComplete, HideUnityDelegate onHideUnity)
        {
            Engine.Later(() => onInitComplete());
        }

        /// <summary>
        /// The permissions are ignored in this stub, unlike the SDK, which asks the person to grant
        /// them in its sign-in dialog.
        /// </summary>
        public static void LogInWithReadPermissions(IEnumerable<string> permissions, FacebookDelegate<ILoginResult> callback)
        {
            if (cancelNextLogin)
            {
                cancelNextLogin = false;
                callback(new StandInResult(null, new Dictionary<string, object>()));
                return;
            }
            if (!hasUser)
            {
                callback(new StandInResult("No user to sign in (stand-in has no user set).", new Dictionary<string, object>()));
                return;
            }
            IsLoggedIn = true;
            callback(new StandInResult(null, new Dictionary<string, object>()));
        }

        /// <summary>
        /// Any query starting with /me gets first_name and id, whatever fields it names, unlike the
        /// Graph API, which returns only the requested fields, or id and name when none are named.
        /// </summary>
        public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback)
        {
            StandInResult result;
            if (!IsLoggedIn)
            {
                result = new StandInResult("Not logged in.", new Dictionary<string, object>());
            }
            else if (!query.StartsWith("/me"))
            {
                result = new StandInResult("Query not supported by the stand-in: " + query, new Dictionary<string, object>());
            }
            else
            {
                Dictionary<string, object> dict = new Dictionary<string, object>();
                dict["first_name"] = userFirstName;
                dict["id"] = userId;
                result = new StandInResult(null, dict);
            }
            Engine.Later(() => callback(result));
        }
    }
}
