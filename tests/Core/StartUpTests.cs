/*
 * Starts RoseGame twice over one PlayerPrefs file to check the session bookkeeping carried from
 * one start to the next. Also round-trips dates, versions and string dictionaries through the
 * PlayerPrefs database and checks the values read back for keys that are absent.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Assets.Classes.Core;
using Assets.Classes.Core.Storage;
using UnityEngine;
using Xunit;

namespace Core.Tests
{
    public class StartUpTests
    {
        static StartUpTests()
        {
            // Runs once before any test in the class, so all of them share one fresh temporary
            // prefs file.
            EngineHost.PlayerPrefsPath = Path.GetTempFileName();
        }

        [Fact]
        public void SecondStartIsSessionTwo()
        {
            // Clearing the stored prefs makes the first start count as session 1.
            PlayerPrefs.DeleteAll();
            new GameObject("SceneController").AddComponent<SceneController>();
            RoseGame first = new GameObject("RoseGame").AddComponent<RoseGame>();
            EngineHost.RunFrames(3);

            Assert.Equal(60, Application.targetFrameRate);
            Assert.True(first.Sessions.IsFirstSession);
            Assert.Equal(1, first.Sessions.CurrentSessionNumber);
            Assert.True(first.Sessions.CurrentSessionDuration > 0);

            UnityEngine.Object.Destroy(first.gameObject);
            // Destroy takes effect at the end of a frame, so one frame passes before the second
            // game starts and reads what the first one stored.
            EngineHost.RunFrame();
            RoseGame second = new GameObject("RoseGame").AddComponent<RoseGame>();

            Assert.False(second.Sessions.IsFirstSession);
            Assert.False(second.Sessions.IsFirstSessionOnThisVersion);
            Assert.Equal(2, second.Sessions.CurrentSessionNumber);
            Assert.Equal(Application.version, second.Sessions.LastSessionVersion);
            Assert.Equal(first.Sessions.CurrentSessionStartTime, second.Sessions.LastSessionStartTime);
            UnityEngine.Object.Destroy(second.gameObject);
        }

        [Fact]
        public void StoredValuesRoundTripAndMissingOnesReadAsSentinels()
        {
            IGameDatabase db = new PlayerPrefsGameDatabase();
            DateTime date = new DateTime(2020, 5, 17, 10, 30, 0);
            db.SetDate("TestDate", date);
            db.SetVersion("TestVersion", new Version(1, 2, 3));
            db.SetStringsDictionary("TestFlags", new Dictionary<string, string> { { "a", "1" }, { "b", "" } });
            PlayerPrefs.DeleteKey("TestMissing");
            db.SetDate("TestNullDate", null);

            Assert.Equal(date, db.GetDate("TestDate"));
            Assert.Equal(new Version(1, 2, 3), db.GetVersion("TestVersion"));
            Assert.Equal(new Dictionary<string, string> { { "a", "1" }, { "b", "" } }, db.GetStringsDictionary("TestFlags"));
            // A missing key reads back as -1 for a long and as null for a version, and a date
            // stored as null also reads back as null.
            Assert.Equal(-1L, db.GetLong("TestMissing"));
            Assert.Null(db.GetVersion("TestMissing"));
            Assert.Null(db.GetDate("TestNullDate"));
        }
    }
}
