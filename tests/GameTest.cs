using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using Host;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    /// <summary>A test that starts the game through the host and plays it with the host's commands;
    /// what the game prints is kept in Output.</summary>
    public abstract class GameTest : WorldTest
    {
        readonly StringWriter output = new StringWriter();
        readonly TextWriter console = Console.Out;

        protected GameTest() { Console.SetOut(output); }

        public override void Dispose()
        {
            Console.SetOut(console);
            base.Dispose();
        }

        protected string Output { get { return output.ToString(); } }

        /// <summary>Starts the game and runs frames until the main menu shows; atStart runs before the
        /// second frame, when the SDKs start.</summary>
        protected void Boot(Action atStart = null)
        {
            Program.Start();
            atStart?.Invoke();
            WaitFor(() => At("Canvas/Main").activeSelf && !At("Canvas/Loading").activeSelf && UIManager.ui != null, 30);
        }

        protected void Run(params string[] lines)
        {
            Commands commands = new Commands(null);
            foreach (string line in lines) commands.Execute(line);
        }

        /// <summary>Runs frames until the condition holds; fails after the timeout.</summary>
        protected static void WaitFor(Func<bool> condition, float timeout)
        {
            Stopwatch watch = Stopwatch.StartNew();
            while (!condition())
            {
                Assert.True(watch.Elapsed.TotalSeconds < timeout, "timed out waiting");
                Engine.Frame();
                Thread.Sleep(4);
            }
        }

        /// <summary>Runs frames until the invincibility blink after a hit or a revive is over.</summary>
        protected static void WaitForBlinkToEnd()
        {
            WaitFor(() => !GameObject.FindWithTag("PlayerModel").GetComponent<BoxCollider>().isTrigger, 8);
        }

        protected static GameObject At(string path)
        {
            GameObject go = Commands.Resolve(path);
            Assert.True(go != null, "no object at " + path);
            return go;
        }

        protected static string TextAt(string path) { return At(path).GetComponent<Text>().text; }

        /// <summary>The health pips the HUD shows.</summary>
        protected static int Pips()
        {
            Transform part = At("Canvas/Challenge Interface/HealthPart").transform;
            int count = 0;
            for (int i = 0; i < part.childCount; i++)
                for (int j = 0; j < part.GetChild(i).childCount; j++)
                    if (part.GetChild(i).GetChild(j).gameObject) count++;
            return count;
        }
    }
}
