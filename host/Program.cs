using System;

namespace Host {

	/// <summary>
	/// Starts the game and reads commands from standard input, one a line, until "quit", the end of the input or the
	/// game quitting. Option: --platform PC|iOS|Android (PC by default).
	/// </summary>
	static class Program {

		static int Main(string[] args) {
			string platform = "PC";
			for (int i = 0; i < args.Length; i++) {
				if (args[i] == "--platform" && i + 1 < args.Length) {
					platform = args[++i];
				} else {
					Console.Error.WriteLine("usage: Host [--platform PC|iOS|Android]");
					return 2;
				}
			}
			if (platform != "PC" && platform != "iOS" && platform != "Android") {
				Console.Error.WriteLine("usage: Host [--platform PC|iOS|Android]");
				return 2;
			}

			HostSession session = new HostSession(platform);
			string line;
			while (!session.Ended && (line = Console.ReadLine()) != null) {
				session.Execute(line);
			}
			return 0;
		}
	}
}
