using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The stand-in's state is static: the tests run one after another.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// What every test starts from: the game's Global as at program start, an empty settings file,
// and the sounds written to standard output caught.
public abstract class play : IDisposable {

	// Global as the program starts with it, taken before any test plays.
	static readonly Dictionary<System.Reflection.FieldInfo,object> start=typeof(Global).GetFields()
		.ToDictionary(f => f,f => f.GetValue(null) is Array a ? a.Clone() : f.GetValue(null));

	protected readonly StringWriter sounds=new StringWriter();
	readonly TextWriter console=Console.Out;

	protected play(){
		foreach (var f in start) f.Key.SetValue(null,f.Value is Array a ? a.Clone() : f.Value);
		PlayerPrefs.path=Path.Combine(Path.GetTempPath(),"gems-tests-playerprefs.txt");
		File.Delete(PlayerPrefs.path);
		Console.SetOut(sounds);
		UnityEngine.Random.seed=7;
	}

	public void Dispose(){
		Console.SetOut(console);
	}

	protected static void run(string line){
		Assert.Null(program.run(line));
	}

	protected static void wait(float seconds){
		run("wait "+seconds.ToString(System.Globalization.CultureInfo.InvariantCulture));
	}

	protected static void frames(int n){
		for (int i=0;i<n;i++) Engine.Step();
	}

	protected static List<Transform> balls(GameObject zone){
		var list=new List<Transform>();
		foreach (Transform t in zone.transform)
			if (t.tag=="Ball" || t.tag=="kamen") list.Add(t);
		return list;
	}

	protected static string at(Transform t){
		return t.position.x.ToString(System.Globalization.CultureInfo.InvariantCulture)+" "
			+t.position.y.ToString(System.Globalization.CultureInfo.InvariantCulture)+" ";
	}
}
