// Start: does the engine's part for the bubble board. Builds the scene (BubbleScene.cs), starts
// GameManager, clicks Play and Start, then for each screen point (x,y; 800 x 600, y up) aims and
// releases the mouse there, moves the shot along its velocity as physics would until it reaches a
// board bubble, sends that OnCollisionEnter, and prints the score, the misses shown and the bubbles left.
using System.Linq;
using UnityEngine;

var points = args.Length > 0 ? args : "375,260 450,255 440,255 350,255 405,260 380,300 420,300 360,280".Split(' ');
Random.InitState(1);	// the same board each run
var (gm, _) = BubbleScene.Build();
Host.Frame();
gm.SendMessage("OnClickPlay");
gm.SendMessage("OnClickStart");
Host.Run(1.2f);
Camera.main.orthographicSize = 15;	// where the start_cam animation leaves the camera
Show("start");

foreach (var point in points)
{
	var p = point;
	var xy = p.Split(',').Select(float.Parse).ToArray();
	while (!gm.canTouch && gm.status == GameStatus.Playing) Host.Frame();
	Host.Run(0.25f);
	if (gm.status != GameStatus.Playing) break;
	var shot = gm.arrowBub;
	Host.MouseDown(xy[0], xy[1]);
	Host.MouseUp(xy[0], xy[1]);
	Host.Frame();
	var rb = shot.GetComponent<Rigidbody>();
	Transform hit = null;
	for (int f = 0; f < 100 && !hit; f++)
	{
		shot.transform.position += rb.velocity * Time.deltaTime;
		float Dist(Transform b) => (b.position - shot.transform.position).magnitude;
		hit = gm.itemTable.SelectMany(row => row).Where(b => b && Dist(b) < 1).OrderBy(Dist).FirstOrDefault();
		if (!hit) Host.Frame();
	}
	if (hit)
	{
		var contact = Host.Contact((shot.transform.position + hit.position) / 2, shot.GetComponent<Collider>(), hit.GetComponent<Collider>());
		shot.SendMessage("OnCollisionEnter", Host.Collision(hit.gameObject, rb.velocity, contact));
	}
	else { Object.Destroy(shot); p += " (flew off)"; }
	Host.Run(0.1f);
	Show(p);
}

void Show(string shot)
{
	string play = "/UI Root/Camera/Anchor/Panel_Play/";
	var score = GameObject.Find(play + "Label_Score").GetComponent<UILabel>().text;
	var misses = string.Concat(Enumerable.Range(1, 6).Select(i => GameObject.Find(play + "Sprite_bottom/Hit_" + i).GetComponent<UISprite>().enabled ? "o" : "x"));
	int left = gm.levelState.Sum(row => row.Count(s => s != 0));
	System.Console.WriteLine($"{shot,-20} {score,-11} misses {misses}  bubbles left {left}{(gm.status == GameStatus.Over ? "  GAME OVER" : "")}");
}
