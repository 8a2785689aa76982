/*
 * A bubble-shooter paintball that flies on a gravity-free Rigidbody2D, mirrors its horizontal
 * velocity off side borders and sticks where it hits the cluster or a border. Once stuck, its
 * neighbour lists drive everything else: matching three or more same-coloured balls, chain bursts,
 * dropping balls no longer linked to an anchor, freezing, and highlight effects. Both neighbour
 * lists stay null until CreateConnections runs, so CheckConnections, Burst, Fall and the other
 * list-walking methods depend on it having been called first. Bursting or falling balls detach
 * from their neighbours, and each neighbour then re-checks its own anchoring one frame later.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public partial class Paintball : MonoBehaviour 
{
	public GameObject explosionPrefab;

	public PaintColor color;
	public Color paintColor;

	public bool isAnchored;
	public bool isBomb;

	/// <summary>
	/// Holds only the neighbours from connections whose color equals this ball's color.
	/// </summary>
	private List<Paintball> sameColorConnections;
	private List<Paintball> connections;

	private Rigidbody2D thisRigidbody;

	/// <summary>
	/// Layer index looked up once in Awake and reused as a bit mask for every cast.
	/// </summary>
	private int stuckLayer;

	private float fallSpeed = 5f;

	private bool removing;
	private bool dropping;

	private Vector3 targetPos;
	
	private TrailRenderer trailRenderer;

	/// <summary>
	/// Visited flag for the recursive HasConnection search, cleared again by
	/// ResetCheckedConnections.
	/// </summary>
	private bool checkedConnections;
	/// <summary>
	/// Stops ResetCheckedConnections from recursing forever around loops of neighbours.
	/// </summary>
	private bool resetCheckedConnections;

	private bool animating;

	/// <summary>
	/// Frame in which this ball last found an anchor; other checks in that same frame treat it as
	/// anchored and stop searching there.
	/// </summary>
	public int lastAnchorCheckFrame;

	void Awake()
	{
		trailRenderer = GetComponent<TrailRenderer>();
		stuckLayer = LayerMask.NameToLayer("PaintballStuck");
	}

	public void AddRigidbody()
	{
		thisRigidbody = gameObject.AddComponent<Rigidbody2D>();
		thisRigidbody.gravityScale = 0;
		thisRigidbody.interpolation = RigidbodyInterpolation2D.Interpolate;
	}

	public Vector3 GetTargetPosition()
	{
		return targetPos;
	}

	public void SetTargetPosition(Vector3 direction)
	{
		// The cast radius is 45% of the collider radius and only hits stuck balls. With no hit,
		// targetPos keeps its old value.
		RaycastHit2D hit = Physics2D.CircleCast(transform.position, GetComponent<CircleCollider2D>().radius * 0.45f, direction, Mathf.Infinity, 1 << stuckLayer);
		if (hit.transform != null)
		{
			targetPos = hit.centroid;
			// The target is stored in the manager's local space rather than in world space.
			targetPos = PaintballManager.instance.transform.InverseTransformPoint(targetPos);
		}
	}

	void OnTriggerEnter2D(Collider2D other)
	{
		if (other.CompareTag("Border"))
		{
			SoundManager.PlaySFX("Wall Bounce");
			// Reflecting off the right-pointing normal negates only x, so a velocity of (3,4)
			// becomes (-3,4).
			thisRigidbody.velocity = Vector3.Reflect(thisRigidbody.velocity, Vector3.right);
		}
	}

	void OnCollisionEnter2D(Collision2D other)
	{
		if (other.gameObject.CompareTag("PaintballStuck"))
		{
			// Pushes the ball 0.15 units out along the contact normal so it rests just outside
			// what it hit.
			transform.position = other.contacts[0].point + other.contacts[0].normal * 0.15f;
			PaintballManager.instance.StickPaintball(this);
			trailRenderer.enabled = false;
			if (isBomb)
				Invoke("BombBurst", 0.5f);
		}
		else if (other.gameObject.CompareTag("Border"))
		{
			transform.position = other.contacts[0].point + other.contacts[0].normal * 0.15f;
			PaintballManager.instance.StickPaintball(this);
			trailRenderer.enabled = false;
			// A ball stuck to a border becomes an anchor, which ends CheckForAnchors searches.
			isAnchored = true;
			if (isBomb)
				Invoke("BombBurst", 0.5f);
		}
	}

	void BombBurst()
	{	
		// Destroy takes effect at the end of the frame, so the rest of this method still runs with
		// a valid transform.
		RemoveGameObject();
		SoundManager.PlaySFX("Bomb Explosion");
		// Copied first because each PopBomb removes this bomb from its neighbour's lists, which
		// would change connections during the loop.
		Paintball[] bombConnections = connections.ToArray();
		foreach(Paintball paintball in bombConnections)
			paintball.PopBomb();
		Instantiate(explosionPrefab, transform.position, Quaternion.identity);
	}

	public void CreateConnections()
	{
		CreateConnections(false);
	}
	
	public void CreateConnections(bool alertConnectionChange)
	{
		// A cast over zero distance acts as a circle overlap test of radius 0.3 around the ball.
		RaycastHit2D[] hits = Physics2D.CircleCastAll(transform.position, 0.3f, Vector2.zero, 0, 1 << stuckLayer);
		connections = new List<Paintball>();
		sameColorConnections = new List<Paintball>();
		for (int i = 0; i < hits.Length; i++)
		{
			Paintball paintball = hits[i].transform.GetComponent<Paintball>();
			if (paintball == this || paintball == null)
				continue;
			// Makes each neighbour rebuild its own lists, so it gains a link back to this ball.
			if (alertConnectionChange)
				paintball.CreateConnections();
			connections.Add(paintball);
			if (color == paintball.color)
				sameColorConnections.Add(paintball);
		}
	}

	public void GrowthEffect(bool withConnections)
	{
		LeanTween.scale(gameObject, Vector3.one * 0.55f, .1f).setEase(LeanTweenType.easeOutQuad).setOnComplete(EndGrowthEffect);
		if (withConnections)
		{
			foreach (Paintball paintball in sameColorConnections)
				paintball.GrowthEffect(false);
		}
	}

	void EndGrowthEffect()
	{
		LeanTween.scale(gameObject, Vector3.one * 0.45f, .1f).setEase(LeanTweenType.easeInQuad);
	}

	public bool CheckConnections()
	{
		// The first test covers two direct same-colour neighbours plus this ball; otherwise a
		// breadth-first count is run.
		if (sameColorConnections.Count + 1 >= 3 || GetTotalConnectedColor() >= 3)
		{
			ScoreManager.instance.StartScoreTracking();
			ScoreManager.instance.SetStoredColor(paintColor);
			ScoreManager.instance.SetStoredPosition(transform.position );
			ScoreManager.instance.IncreaseStreak();
			Burst();
			return true;
		}
		ScoreManager.instance.ResetStreak();
		return false;
	}
	
	/// <summary>
	/// Gets the total amount of same color connections after this one.
	/// </summary>
	/// <returns>The total connected color.</returns>
	int GetTotalConnectedColor()
	{
		List<Paintball> allConnectionsList = new List<Paintball>();
		allConnectionsList.Add(this);
		List<Paintball> uncheckedConnections = new List<Paintball>();
		uncheckedConnections.AddRange(sameColorConnections);
		// Breadth-first search that stops once three balls are counted. For a chain A-B-C starting
		// at A: the first pass adds B and queues C, giving a count of 2; the second pass adds C,
		// giving 3.
		while(allConnectionsList.Count < 3 && uncheckedConnections.Count > 0)
		{
			List<Paintball> newUnchecked = new List<Paintball>();
			foreach(Paintball paintball in uncheckedConnections)
			{
				foreach(Paintball secondaryConnection in paintball.GetSameColorConnections())
				{
					if(newUnchecked.Contains(secondaryConnection) || uncheckedConnections.Contains(secondaryConnection) || allConnectionsList.Contains(secondaryConnection))
						continue;
					newUnchecked.Add(secondaryConnection);
				}
			}
			allConnectionsList.AddRange(uncheckedConnections);
			uncheckedConnections = newUnchecked;
		}
		return allConnectionsList.Count;
	}

	public List<Paintball> GetSameColorConnections()
	{
		return sameColorConnections;
	}

	public List<Paintball> GetConnections()
	{
		return connections;
	}

	public void RemoveConnection(Paintball paintball)
	{
		if (sameColorConnections.Contains(paintball))
			sameColorConnections.Remove(paintball);
		connections.Remove(paintball);
		// Unity's null check skips starting the coroutine on a ball that has already been
		// destroyed.
		if (this != null)
			StartCoroutine(CheckForAnchors());
	}

	IEnumerator CheckForAnchors()
	{
		// Waits one frame so every removal from the same burst finishes before the search runs.
		yield return null;
		if (isAnchored || removing || dropping)
			yield break;
		bool anchorFound = false;
		List<Paintball> paintballsChecked = new List<Paintball>();
		paintballsChecked.Add(this);
		List<Paintball> paintballsUnchecked = new List<Paintball>();
		paintballsUnchecked.AddRange(connections);
		while(!anchorFound && paintballsUnchecked.Count > 0)
		{
			List<Paintball> newUnchecked = new List<Paintball>();
			foreach(Paintball paintball in paintballsUnchecked)
			{
				if (paintball == this)
					continue;
				if (paintball.isAnchored || paintball.lastAnchorCheckFrame == Time.frameCount)
				{
					anchorFound = true;
					break;
				}
				foreach(Paintball connection in paintball.GetConnections())
				{
					if (newUnchecked.Contains(connection) || paintballsUnchecked.Contains(connection) || paintballsChecked.Contains(connection))
						continue;
					newUnchecked.Add(connection);
				}
			}
			paintballsChecked.AddRange(paintballsUnchecked);
			paintballsUnchecked = newUnchecked;
		}
		if (!anchorFound)
		{
			// Setting dropping before yielding blocks any further anchor checks on this ball. Each
			// dropped ball scores 25.
			dropping = true;
			ScoreManager.instance.AddTrackedScore(25);
			yield return null;
			Fall();
		}
		else
			lastAnchorCheckFrame = Time.frameCount;
	}

	public void Burst()
	{
		// The removing flag ends the recursion when a burst chain loops back to this ball.
		if (removing)
			return;
		gameObject.tag = "Untagged";
		collider2D.enabled = false;
		ScoreManager.instance.AddTrackedScore(10);
		gameObject.layer = LayerMask.NameToLayer("PaintballFalling");
		Destroy(gameObject.collider2D);
		StartCoroutine(GravityFall());
		LeanTween.scale(gameObject, Vector3.one * 0.6f, .1f);
		Invoke("Pop", Random.Range(0.1f, 0.2f));
		removing = true;
		// Copied because each neighbour's Burst calls RemoveConnection on this ball, which shrinks
		// this list.
		Paintball[] sameColorConnectionsArray = sameColorConnections.ToArray();
		for (int i = 0; i < sameColorConnectionsArray.Length; i++)
			sameColorConnectionsArray[i].Burst();
		foreach (Paintball paintball in connections)
			paintball.RemoveConnection(this);
	}

	IEnumerator GravityFall()
	{
		float startFallTime = Time.time;
		Transform trans = transform;
		while(trans != null)
		{
			// The speed multiplier starts at 0.2 and grows by 3 per second; after 0.5 s it is 1.5,
			// so the ball falls at 7.5 units per second. The loop ends once the transform is
			// destroyed.
			trans.position = new Vector2(trans.position.x, trans.position.y - fallSpeed * Mathf.Clamp((Time.time - startFallTime) * 3f, 0.2f, Mathf.Infinity) * Time.deltaTime);
			yield return null;
		}
	}

	void Pop()
	{
		SoundManager.PlayCappedSFX("Bubble Pop", "Splat");
		SplatterManager.instance.GenerateSplatter(color, transform.position);
		PaintballManager.instance.RemovePaintball(this);
		Destroy(gameObject);
		
		if(GameManager.instance.gameState == GameState.Tutorial && GameInfo.instance.gameType == GameType.Puzzle)
		{
			if(TutorialManager.instance.GetIndex() == 1 || TutorialManager.instance.GetIndex() == 2)
				TutorialManager.instance.ForceProgress();
		}

	}

	void PopBomb()
	{
		ScoreManager.instance.AddTrackedScore(10);
		foreach (Paintball paintball in connections)
			paintball.RemoveConnection(this);
		Pop();
	}

	void RemoveGameObject()
	{
		Destroy(gameObject);
	}

	public void Fall()
	{
		if (removing)
			return;
		gameObject.tag = "Untagged";
		removing = true;
		gameObject.layer = LayerMask.NameToLayer("PaintballFalling");
		Destroy(gameObject.collider2D);
		
		StartCoroutine(GravityFall());
		foreach (Paintball paintball in connections)
			paintball.RemoveConnection(this);
		// The pop delay ranges from 0.2 to 0.45 seconds.
		Invoke("Pop", Random.value / 4 + 0.2f);
	}

	/// <summary>
	/// Spreads across all neighbours regardless of colour: 0.2 s before the first hop, then 0.05 s
	/// per hop. The removing flag stops a ball from being frozen twice.
	/// </summary>
	public void Freeze(bool first)
	{
		if (removing)
			return;
		removing = true;
		renderer.material = PaintballManager.instance.grayPaintball;
		GameManager.instance.UpdateLastFreezeTime();
		if (first)
			Invoke("FreezeOthers", 0.2f);
		else
			Invoke("FreezeOthers", 0.05f);
	}

	void FreezeOthers()
	{
		foreach (Paintball paintball in connections)
			paintball.Freeze(false);
	}

	/// <summary>
	/// True if this ball reaches any same-coloured ball in the list through a chain of same-colour
	/// links. Visited flags are cleared after each search that fails.
	/// </summary>
	public bool HasConnections(List<Paintball> paintballs)
	{
		foreach(Paintball paintball in paintballs)
		{
			if(paintball.color == color && HasConnection(paintball))
				return true;
			ResetCheckedConnections();
		}
		return false;
	}
	
	public bool HasConnection(Paintball paintball)
	{
		// Clearing this flag lets a later ResetCheckedConnections pass through this ball again.
		resetCheckedConnections = false;
		if(checkedConnections)
			return false;
		checkedConnections = true;
		if(sameColorConnections.Contains(paintball))
			return true;
		foreach(Paintball conn in sameColorConnections)
		{
			if(conn.HasConnection(paintball))
				return true;
		}
		return false;
	}
	
	public void ResetCheckedConnections()
	{
		if(resetCheckedConnections)
			return;
		resetCheckedConnections = true;
		checkedConnections = false;
		foreach(Paintball paintball in sameColorConnections)
			paintball.ResetCheckedConnections();
	}

	public void Animate()
	{
		if (animating)
			return;
		animating = true;
		// Moves the ball one unit toward negative z while it is enlarged; MoveBack undoes this
		// once Deanimate's tween ends.
		transform.Translate(-Vector3.forward);
		LeanTween.scale(gameObject, Vector3.one * 0.65f, .5f).setEase(LeanTweenType.easeOutQuad).setOnComplete(Deanimate);
		foreach (Paintball paintball in sameColorConnections)
			paintball.Animate();
	}

	void Deanimate()
	{
		LeanTween.scale(gameObject, Vector3.one * 0.45f, .5f).setEase(LeanTweenType.easeInQuad).setOnComplete(MoveBack);
		animating = false;
	}

	void MoveBack()
	{
		transform.Translate(Vector3.forward);
	}

	public void Remove()
	{
		// Removes the physics body so the ball stops moving while it shrinks to zero scale.
		if (thisRigidbody != null)
			Destroy(thisRigidbody);
		LeanTween.scale(gameObject, Vector3.zero, .5f);
	}
}
