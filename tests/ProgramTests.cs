using System;
using System.IO;
using Xunit;

public class ProgramTests : GameTest {
	// The start command's loop: a line it cannot carry out says what was wrong, and the lines after it still run.
	[Fact]
	public void MistakesAreToldAndTheScreenIsPrinted() {
		TextReader input = Console.In;
		TextWriter output = Console.Out;
		StringWriter printed = new StringWriter();
		Console.SetIn(new StringReader("click nothing\nwait\ndrag 1 x\nfly\nwait 0.1\nwait 4.2\n"));
		Console.SetOut(printed);
		try {
			Program.Main();
		} finally {
			Console.SetIn(input);
			Console.SetOut(output);
		}
		string[] lines = printed.ToString().Split(Environment.NewLine);
		Assert.Equal(new[] { "no object named \"nothing\"", "wait needs a number of seconds", "drag needs one or two numbers: DX [DY]", "unknown command: fly",
			"scene 0 Intro", "image Intro0 -533,-300,1067,600 alpha 0.3", "scene 1 MainMenu", "camera 0.0,0.0 size 5.0" }, lines[..8]);
		Assert.Contains(lines, line => line.StartsWith("object PlayButton 4.0,"));
	}
}
