using System;

// The start: builds the demo scene and plays frames on commands read from standard input.
public static class Program {
	public static void Main() {
		DemoScene.Build();
		string line;
		while ((line = Console.ReadLine()) != null) {
			Console.WriteLine("> " + line);
			Commands.Run(line);
		}
	}
}
