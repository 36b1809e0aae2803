// Test helper: one run of the game in the player, from an empty world, empty PlayerPrefs and the
// game's static fields as at a process start. Commands go through the player's own loop.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Player;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    public sealed class Game
    {
        readonly Options options;
        public Session Session { get; private set; }

        public Game(Options options = null)
        {
            this.options = options ?? new Options();
            PlayerPrefs.FilePath = Path.Combine(Path.GetTempPath(), $"player-tests-prefs-{Environment.ProcessId}.txt");
            File.Delete(PlayerPrefs.FilePath);
            Start();
        }

        void Start()
        {
            ResetStatics();
            Engine.Output = _ => { };
            Session = new Session(options);
        }

        /// <summary>Quits as the player does at the end of its input, then starts the game again
        /// with what that run saved.</summary>
        public void Restart()
        {
            Session.End();
            Start();
        }

        public Game Do(params string[] commands)
        {
            foreach (var c in commands) Session.Execute(c);
            return this;
        }

        /// <summary>Plays from the start until MainScene shows.</summary>
        public Game ToMainMenu() => Do("wait 6");

        public GameObject Find(string name) => Session.Find(name);
        public T Get<T>(string name) => Find(name).GetComponent<T>();
        public string Scene => Engine.ActiveScene;
        public List<string> Log => Engine.Log;
        public bool Logged(string text) => Engine.Log.Any(l => l.Contains(text));
        public bool Active(string name) => Find(name) is GameObject go && go.activeInHierarchy;
        public bool Playing(AudioName sound) => Find("SoundManager").transform.Find(sound.ToString()).GetComponent<AudioSource>().isPlaying;

        /// <summary>The start values of the game's static fields, read when the tests load, before
        /// any game code runs.</summary>
        static List<(FieldInfo field, object value)> initial;

        [System.Runtime.CompilerServices.ModuleInitializer]
        internal static void ReadStatics()
        {
            var game = typeof(GlobalVariables).Assembly;
            var types = game.GetTypes().Where(t => !t.ContainsGenericParameters).ToList();
            types.AddRange(types.Select(t => t.BaseType).Where(b => b != null && b.IsGenericType && b.Assembly == game).ToList());
            initial = types.Distinct().SelectMany(t =>
            {
                System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(t.TypeHandle);
                return t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic).Where(f => !f.IsLiteral && !f.IsInitOnly);
            }).Select(f => (f, f.GetValue(null))).ToList();
        }

        /// <summary>The game's static fields back to their start values; an object made by an
        /// initializer (an event) is made anew.</summary>
        static void ResetStatics()
        {
            foreach (var (field, value) in initial)
                field.SetValue(null, value == null || value is string || value.GetType().IsValueType ? value : Activator.CreateInstance(value.GetType()));
        }
    }
}
