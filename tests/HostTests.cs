/*
 * Runs Program.Main with a temporary data folder and a scripted console: each input line is read
 * as a command and the output is captured. The console is restored before the folder is deleted.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>The host example started as the README says, with typed commands (issue 2).</summary>
public class HostTests : GameTest
{
	[Fact]
	public void TheStartCommandOpensTheMainMenuAndTakesCommands ()
	{
		string data = Path.Combine (Path.GetTempPath (), "matchit-host-" + Guid.NewGuid ().ToString ("N"));
		Engine.Reset ();
		TextWriter console = Console.Out;
		StringWriter output = new StringWriter ();
		// After click Play the mode menu stays open, and the unknown word is echoed back with a
		// question mark.
		Console.SetIn (new StringReader ("texts\nwait 3\nclick Play\nclick leftButton\nprefs showTutorial\nnonsense\nquit\ntexts\n"));
		Console.SetOut (output);
		try {
			Assert.Equal (0, Program.Main (new[] { "--data", data }));
		} finally {
			Console.SetOut (console);
			Directory.Delete (data, true);
		}
		Assert.Contains ("Canvas/Menu/LoginText = Log In", output.ToString ());
		Assert.Contains ("showTutorial = 0", output.ToString ());
		Assert.Contains ("? unknown command nonsense", output.ToString ());
		Assert.True (Engine.QuitRequested);
		Assert.True (SceneMainMenu.instance.GameModeContainer.activeSelf);
	}
}
