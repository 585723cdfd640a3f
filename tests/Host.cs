// Test helpers: a fresh engine for each test, with its own saved preferences and no score server.
using System.IO;
using UnityEngine;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

public static class Host
{
	public static void Fresh()
	{
		Engine.Reset();
		Engine.PrefsFile = Path.GetTempFileName();
		Analytics.gua.sentHits.Clear();
		Play.UseServer(null);
	}
}
