// The start: `dotnet run --project example`, then type commands (or pipe them in), one a line; see Host.cs.
using System;
using UnityEngine;

namespace Example
{
	public static class Program
	{
		public static int Main()
		{
			Console.OutputEncoding = System.Text.Encoding.UTF8;
			Engine.Reset();
			Scenes.RegisterAll();
			Engine.LoadScene( "Splash" );
			Host host = new Host();
			string line;
			while( !host.Finished && ( line = Console.ReadLine() ) != null )
			{
				Console.WriteLine( "> " + line );
				Console.Write( host.Run( line ) );
			}
			return 0;
		}
	}
}
