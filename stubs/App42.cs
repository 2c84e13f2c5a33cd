// Stand-in for the App42 cloud SDK: a scoreboard service and a JSON storage service, with all
// data kept in memory for the process. Callbacks are answered synchronously, before the call returns.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace com.shephertz.app42.paas.sdk.csharp
{
    public interface App42CallBack
    {
        void OnSuccess(object response);
        void OnException(Exception e);
    }

    public class App42Exception : Exception
    {
        public App42Exception(string message) : base(message)
        {
        }
    }

    public static class App42Log
    {
        public static void SetDebug(bool on)
        {
            // Nothing to switch: Console always writes.
        }

        public static void Console(string message)
        {
            Debug.Log(message);
        }
    }

    public class ServiceAPI
    {
        /// <summary>
        /// Both keys are ignored in this stub, unlike the App42 SDK, which uses them to
        /// authenticate every request it sends.
        /// </summary>
        public ServiceAPI(string apiKey, string secretKey)
        {
        }

        public user.UserService BuildUserService()
        {
            return new user.UserService();
        }

        public storage.StorageService BuildStorageService()
        {
            return new storage.StorageService();
        }
    }

    public static class App42API
    {
        public static game.ScoreBoardService BuildScoreBoardService()
        {
            return new game.ScoreBoardService();
        }

        // Clears every saved score and stored document.
        public static void Reset()
        {
            game.ScoreBoardService.Clear();
            storage.StorageService.Clear();
        }
    }
}

namespace com.shephertz.app42.paas.sdk.csharp.user
{
    /// <summary>
    /// Empty in this stub, unlike App42's user service, which offers calls such as creating and
    /// authenticating users; only building one is imitated here.
    /// </summary>
    public class UserService
    {
    }
}

namespace com.shephertz.app42.paas.sdk.csharp.game
{
    public class Game
    {
        private List<Score> scores;

        public Game(IList<Score> scores)
        {
            this.scores = new List<Score>(scores);
        }

        public IList<Score> GetScoreList()
        {
            return scores;
        }

        /// <summary>
        /// This stub's score holds just a user name, value and creation time; App42's score also
        /// carries a score id.
        /// </summary>
        public class Score
        {
            public string userName;
            public double value;
            public DateTime createdOn;
        }
    }

    public class ScoreBoardService
    {
        private class Entry
        {
            public string gameName;
            public Game.Score score;
        }

        private static List<Entry> entries = new List<Entry>();

        internal static void Clear()
        {
            entries.Clear();
        }

        public void SaveUserScore(string gameName, string userName, double score, App42CallBack cb)
        {
            Game.Score saved = new Game.Score();
            saved.userName = userName;
            saved.value = score;
            saved.createdOn = DateTime.Now;

            Entry entry = new Entry();
            entry.gameName = gameName;
            entry.score = saved;
            entries.Add(entry);

            cb.OnSuccess(new Game(new List<Game.Score> { saved }));
        }

        public void GetScoresByUser(string gameName, string userName, App42CallBack cb)
        {
            List<Game.Score> found = entries
                .Where(e => e.gameName == gameName && e.score.userName == userName)
                .Select(e => e.score)
                .ToList();

            if (found.Count == 0)
            {
                cb.OnException(new App42Exception("No scores found for user '" + userName + "' in game '" + gameName + "'."));
                return;
            }
            cb.OnSuccess(new Game(found));
        }

        public void GetTopRankings(string gameName, DateTime startDate, DateTime endDate, App42CallBack cb)
        {
            List<Game.Score> found = entries
                .Where(e => e.gameName == gameName && e.score.createdOn >= startDate && e.score.createdOn <= endDate)
                .Select(e => e.score)
                .OrderByDescending(s => s.value)
                .ToList();

            if (found.Count == 0)
            {
                cb.OnException(new App42Exception("No scores found for game '" + gameName + "' in the given dates."));
                return;
            }
            cb.OnSuccess(new Game(found));
        }
    }
}

namespace com.shephertz.app42.paas.sdk.csharp.storage
{
    public class Storage
    {
        private List<JSONDocument> docs;

        public Storage(IList<JSONDocument> docs)
        {
            this.docs = new List<JSONDocument>(docs);
        }

        public IList<JSONDocument> GetJsonDocList()
        {
            return docs;
        }

        public class JSONDocument
        {
            private string json;

            public JSONDocument(string json)
            {
                this.json = json;
            }

            public string GetJsonDoc()
            {
                return json;
            }
        }
    }

    public class StorageService
    {
        private class Entry
        {
            public string dbName;
            public string collectionName;
            public Storage.JSONDocument doc;
        }

        private static List<Entry> entries = new List<Entry>();

        internal static void Clear()
        {
            entries.Clear();
        }

        public void InsertJSONDocument(string dbName, string collectionName, string json, App42CallBack cb)
        {
            Entry entry = new Entry();
            entry.dbName = dbName;
            entry.collectionName = collectionName;
            entry.doc = new Storage.JSONDocument(json);
            entries.Add(entry);

            cb.OnSuccess(new Storage(new List<Storage.JSONDocument> { entry.doc }));
        }

        public void FindAllDocuments(string dbName, string collectionName, App42CallBack cb)
        {
            List<Storage.JSONDocument> found = entries
                .Where(e => e.dbName == dbName && e.collectionName == collectionName)
                .Select(e => e.doc)
                .ToList();

            if (found.Count == 0)
            {
                cb.OnException(new App42Exception("No documents found in '" + dbName + "/" + collectionName + "'."));
                return;
            }
            cb.OnSuccess(new Storage(found));
        }
    }
}
