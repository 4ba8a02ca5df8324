using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;

// The example host: does the engine's part. It builds the scene named on the command line, runs
// its frames through the Unity stand-in, feeds the mouse from typed commands and prints the screen.
public static class program {

	static gemsgame gems;
	static match3 board;

	public static int Main(string[] args){
		string scene=args.Length>0 ? args[0] : "";
		if (scene=="battle") gems=scenes.battle();
		else if (scene=="match3") board=scenes.match3();
		else {
			Console.Error.WriteLine("usage: dotnet run --project example -- battle|match3");
			return 2;
		}
		show("");

		string line;
		while ((line=Console.ReadLine())!=null) {
			if (line.Trim()=="") continue;
			TextWriter console=Console.Out;
			StringWriter sounds=new StringWriter();
			Console.SetOut(sounds);
			string error=run(line);
			Console.SetOut(console);
			if (error!=null) Console.WriteLine(error);
			else show(sounds.ToString());
		}
		return 0;
	}

	// Runs one command line; returns a message, and changes nothing, when the line is bad.
	public static string run(string line){
		string[] w=line.Split(' ',StringSplitOptions.RemoveEmptyEntries);
		float[] n=new float[w.Length-1];
		for (int i=0;i<n.Length;i++)
			if (!float.TryParse(w[i+1],NumberStyles.Float,CultureInfo.InvariantCulture,out n[i]))
				return "not a number: "+w[i+1];
		switch (w[0]) {
			case "click":
				if (n.Length!=2) return "usage: click X Y";
				press(n[0],n[1],true);
				press(n[0],n[1],false);
				break;
			case "drag":
				if (n.Length<4 || n.Length%2!=0) return "usage: drag X1 Y1 X2 Y2 ...";
				for (int i=0;i<n.Length;i+=2) press(n[i],n[i+1],true);
				press(n[n.Length-2],n[n.Length-1],false);
				break;
			case "wait":
				if (n.Length!=1 || n[0]<0) return "usage: wait S";
				for (int i=0;i<Math.Round(n[0]/Engine.frameTime);i++) Engine.Step();
				break;
			case "new":
			case "load":
				if (n.Length!=0) return "usage: "+w[0];
				if (w[0]=="new") Global.new_game=true;
				else Global.load_game=true;
				Engine.Step();
				break;
			case "lang":
				if (n.Length!=1 || n[0]!=(int)n[0] || n[0]<0 || n[0]>3) return "usage: lang N (0 Russian, 1 English, 2 German, 3 Spanish)";
				Global.Select_Language=(int)n[0];
				Engine.Step();
				break;
			default:
				return "unknown command: "+w[0]+" (click, drag, wait, new, load, lang)";
		}
		return null;
	}

	static void press(float x, float y, bool down){
		Input.SetMouse(x,y,down);
		Engine.Step();
	}

	static void show(string sounds){
		Console.WriteLine("---- time "+Time.time.ToString("0.00",CultureInfo.InvariantCulture));
		if (gems!=null) {
			grid(gems.goZonaBalls,gems.goBalls);
			grid(gems.goZonaUpBalls,gems.goBalls);
		}
		if (board!=null) {
			grid(board.goZonaBalls,board.goBalls);
			grid(board.goZonaFloor,board.goFloor);
		}
		foreach (TextMesh t in UnityEngine.Object.FindObjectsOfType<TextMesh>())
			if (t.name!="text" && t.text!="") Console.WriteLine(t.name+": "+t.text);
		foreach (TMPro.TextMeshPro t in UnityEngine.Object.FindObjectsOfType<TMPro.TextMeshPro>())
			Console.WriteLine(t.name+": "+t.text);
		if (gems!=null) {
			shop s=gems.gShop.GetComponent<shop>();
			Console.WriteLine("gemsgame.StateGame "+gems.StateGame+", enemy life "+gems.gBattleGame.GetComponent<battlegame>().LifeEnemy
				+", hero life "+Global.LifeHero+", coins "+Global.num_monet+", score "+Global.num_score
				+", level "+Global.livel+"/"+Global.pod_level);
			Console.WriteLine("upgrades ["+string.Join(" ",s.UpgradeHero)+"], slots ["+string.Join(" ",Global.slot)
				+"] with "+Global.slotunlock+" unlocked, shop "+(s.gameObject.activeSelf ? "open" : "shut")
				+", dialog "+(s.gDialog.activeSelf ? Global.dialog_game.ToString() : "shut"));
		}
		if (board!=null) Console.WriteLine("match3.StateGame "+board.StateGame);
		string played=string.Join(", ",sounds.Split('\n',StringSplitOptions.RemoveEmptyEntries|StringSplitOptions.TrimEntries));
		if (played!="") Console.WriteLine("sounds: "+played);
	}

	// A zone's balls or tiles as letters, one unit a cell: the first letter of the kind's prefab
	// (a tile's stage digit), then the first letter of a bonus name, lower case ("." for none).
	static void grid(GameObject zone, GameObject[] kinds){
		var cells=new Dictionary<(int,int),string>();
		foreach (Transform t in zone.transform) {
			SpriteRenderer sr=t.GetComponent<SpriteRenderer>();
			GameObject kind=kinds.FirstOrDefault(k => k.GetComponent<SpriteRenderer>().sprite==sr.sprite
				&& k.GetComponent<SpriteRenderer>().color==sr.color);
			if (kind==null) continue;
			string bonus=t.name.EndsWith("(Clone)") ? "." : t.name.Substring(0,1).ToLower();
			char letter=char.IsDigit(kind.name[kind.name.Length-1]) ? kind.name[kind.name.Length-1] : char.ToUpper(kind.name[0]);
			cells[((int)Math.Floor(t.position.x),(int)Math.Floor(t.position.y))]=letter+bonus;
		}
		if (cells.Count==0) return;
		int x0=cells.Keys.Min(c => c.Item1), x1=cells.Keys.Max(c => c.Item1);
		int y0=cells.Keys.Min(c => c.Item2), y1=cells.Keys.Max(c => c.Item2);
		string head="  y | x";
		for (int x=x0;x<=x1;x++) head+=x.ToString().PadLeft(3);
		Console.WriteLine(zone.name+":");
		Console.WriteLine(head);
		for (int y=y1;y>=y0;y--) {
			string row=y.ToString().PadLeft(3)+" |  ";
			for (int x=x0;x<=x1;x++) row+=" "+(cells.TryGetValue((x,y),out string c) ? c : "  ");
			Console.WriteLine(row);
		}
	}
}
