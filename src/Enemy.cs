/*
 * Drives one grid-based enemy whose logical cell (X, Y) jumps one step at a time while FixedUpdate
 * slides the Persona transform toward that cell at 10 units per cell. The _stay flag links the
 * two. Update calls Behaviour only while _stay is true, Behaviour commits one step and clears it,
 * and FixedUpdate sets it again once Persona has arrived. Start must run before any move, because
 * it picks Speed, detection radius and animator controller from Type. Touching the character costs
 * a life unless it is invulnerable, and touching an explosion replaces the enemy with a blasted
 * one.
 */
using UnityEngine;
using System.Collections.Generic;

public class Enemy : MonoBehaviour
{
	public int X { get; set; }
	public int Y { get; set; }
	public EnemyType Type { get; set; }
	public List<Waypoint> Waypoints { get; set; }
	/// <summary>
	/// Set only in Start from Type and multiplied into the per-tick slide in FixedUpdate; a type
	/// outside the switch keeps 0, so the enemy never reaches a new cell.
	/// </summary>
	private int Speed;
	public GameObject Persona;
	public Game Game;

	private Animator anim;

	public int DetectionRadius;
	private bool _pursue;
	private int _waypointIndex;

	private float _speedMultiplier = 5.0f;

	/// <summary>
	/// Starts true so the first Update plans a step immediately.
	/// </summary>
	private bool _stay = true;


	private int _goDownHash = Animator.StringToHash("GoDown");

	private int _goUpHash = Animator.StringToHash("GoUp");

	private int _goLeftHash = Animator.StringToHash("GoLeft");

	private int _goRightHash = Animator.StringToHash("GoRight");


	//Obsługa zetknięcia z przeciwnikiem i wybuchającą bombą
	public void OnTriggerEnter2D(Collider2D other)
	{
		if (other.gameObject.tag == "Character")
		{
			// A hit with lives left grants two seconds of invulnerability measured from Time.time;
			// the hit that brings lives to 0 kills the character instead.
			if (!Game.Character.Invulnerable)
			{
				Game.Character.Lives--;
				Game.UpdateLives();
				if (Game.Character.Lives == 0)
				{
					Game.Character.CharacterDie();
				}
				else
				{
					Game.Character.Invulnerable = true;
					Game.Character.InvulnerabilityEnd = Time.time + 2.0f;
					Game.Character.anim.runtimeAnimatorController = Instantiate(Game.Character.InvCharacterController);
				}
			}
		}
		else if (other.gameObject.tag == "Explosion")
		{
			Instantiate(Game.BlastedEnemy, transform.position, Quaternion.identity);
			Destroy(gameObject);
		}
	}


	// Weryfikacja możliwości wykonania ruchu 
	bool MoveValidity(int x, int y)
	{
		//Czy nowa pozycja mieści się w planszy?
		if (x < 13 && x > -13 && y < 8 && y > -8)
		{

			//Czy to jest szkielet czerwony?
			if (Type == EnemyType.RedSkeleton)
				return true;

			//Czy nowa pozycja pod m.ścianę?
			if (Game.Level.Tiles[x + 12, y + 7].Type == TileType.Free)
				return true;

			else return false;


		}
		// Reached outside the -12..12 by -7..7 board, which matches the 25 by 15 Tiles array
		// through offsets +12 and +7; inside it, red skeletons may enter any tile and others only
		// Free ones.
		return false;
	}

	//Przyjęcie lepszej nomenklatury do mapowania
	public void GoUp()
	{
		// Each Go method checks the target cell first, then fires the animation and changes only
		// the logical cell; FixedUpdate does the visible movement.
		if (MoveValidity(X, Y + 1))
		{
			anim.SetTrigger(_goUpHash);
			Y = Y + 1;
		}
	}

	public void GoLeft()
	{
		if (MoveValidity(X - 1, Y))
		{
			anim.SetTrigger(_goLeftHash);
			X = X - 1;
		}
	}

	public void GoRight()
	{
		if (MoveValidity(X + 1, Y))
		{
			anim.SetTrigger(_goRightHash);
			X = X + 1;
		}
	}

	public void GoDown()
	{
		if (MoveValidity(X, Y - 1))
		{
			anim.SetTrigger(_goDownHash);
			Y = Y - 1;
		}
	}




	void Start()
	{
		_waypointIndex = 0;
		anim = GetComponent<Animator>();
		// Faster types also see farther: white 1/3, gold 2/4, red 3/5 for speed and radius.
		switch (Type)
		{
			case EnemyType.GoldSkeleton:
				Speed = 2;
				DetectionRadius = 4;
				anim.runtimeAnimatorController = Instantiate(Game.GoldSkeletonController);
				break;
			case EnemyType.RedSkeleton:
				Speed = 3;
				DetectionRadius = 5;
				anim.runtimeAnimatorController = Instantiate(Game.RedSkeletonController);
				break;
			case EnemyType.WhiteSkeleton:
				Speed = 1;
				DetectionRadius = 3;
				anim.runtimeAnimatorController = Instantiate(Game.WhiteSkeletonController);
				break;
		}
	}




	// Logika sterowania przeciwnikiem - możliwe jest nałożenie dowolnego wzorcu 
	//sterowania poprzez ustawienie flagi pursue
	bool setCourse(int course)
	{
		// Courses are 0 up, 1 left, 2 right, 3 down; a blocked cell or any other value returns
		// false without moving.
		switch (course)
		{
			case 0:
				if (MoveValidity(X, Y + 1))
				{
					GoUp();
					return true;
				}
				break;
			case 1:
				if (MoveValidity(X - 1, Y))
				{
					GoLeft();
					return true;
				}
				break;
			case 2:
				if (MoveValidity(X + 1, Y))
				{
					GoRight();
					return true;
				}
				break;
			case 3:
				if (MoveValidity(X, Y - 1))
				{
					GoDown();
					return true;
				}
				break;
		}
		return false;
	}

	void Behaviour()
	{
		// Blocks further planning until FixedUpdate reports arrival at the new cell.
		_stay = false;

		int course = 0;

		//Wykrycie bohatera przez szkielet
		if (X + DetectionRadius >= Game.Character.x && X - DetectionRadius <= Game.Character.x &&
			Y + DetectionRadius >= Game.Character.y && Y - DetectionRadius <= Game.Character.y)
		{
			// The detection area is a square, not a circle: radius 3 at X=0 covers character x
			// from -3 to 3, with the same test on y.
			_pursue = true;
		}

		else
		{
			_pursue = false;
		}

		//funkcja pozycji w planszy przekazywana do setCourse i wykorzystywana do ścigania
		if (_pursue)
		{

			// Later tests overwrite earlier ones, so down beats right, right beats left, left
			// beats up. Example: a character above and to the left sets 0 then 1, giving left;
			// below and to the right sets 2 then 3, giving down.
			if (Y < Game.Character.y)
				course = 0;
			if (X > Game.Character.x)
				course = 1;
			if (X < Game.Character.x)
				course = 2;
			if (Y > Game.Character.y)
				course = 3;

			bool set = false;
			// If the preferred direction is blocked, the next course in the cycle 0-3 is tried. If
			// all four are blocked the enemy stays for this turn.
			int tries = 0;
			while (!set && tries++ < 4)
			{
				set = setCourse(course);
				course++;
				if (course > 3)
					course = 0;
			}
		}

		// w przypadku nieścigania wykorzystywana jest lista waypointów
		else
		{
			bool waypointAchieved = false;

			// Waypoints must hold at least one entry, since _waypointIndex indexes it directly;
			// here up is preferred, then left, right, down.
			if (Y < Waypoints[_waypointIndex].Y)
				course = 0;
			else if (X > Waypoints[_waypointIndex].X)
				course = 1;
			else if (X < Waypoints[_waypointIndex].X)
				course = 2;
			else if (Y > Waypoints[_waypointIndex].Y)
				course = 3;
			else
			{
				// Reaching a waypoint advances the index cyclically and spends this turn without
				// moving.
				_waypointIndex++;
				if (_waypointIndex > Waypoints.Count - 1)
					_waypointIndex = 0;

				waypointAchieved = true;
			}



			int tries = 0;
			// Reuses waypointAchieved as a moved flag, trying up to four directions in the same
			// cycle as pursuit.
			while (!waypointAchieved && tries++ < 4)
			{
				waypointAchieved = setCourse(course);
				course++;
				if (course > 3)
					course = 0;
			}


		}
	}

	void Update()
	{
		if (_stay)
			Behaviour();
	}

	// Fizycznie i płynnie sterowany ruch obiektu
	void FixedUpdate()
	{
		// Each tick moves 10 * fixedDeltaTime * 5 * Speed units. With fixedDeltaTime 0.02 and
		// Speed 2 that is 2 units, so one cell takes 5 ticks. A remainder smaller than the step is
		// applied exactly, so dx and dy reach exactly 0.
		float dx = X * 10 - Persona.transform.localPosition.x;
		float dy = Y * 10 - Persona.transform.localPosition.y;
		// Only one axis moves per tick, x before y.
		if (dx > 0)
		{
			if (dx <= 10 * Time.fixedDeltaTime * _speedMultiplier * Speed)
				Persona.transform.Translate(new Vector3(dx, 0));
			else Persona.transform.Translate(
				 new Vector3(10, 0) * Time.fixedDeltaTime * _speedMultiplier * Speed);
		}

		else if (dx < 0)
		{
			if (dx >= -10 * Time.fixedDeltaTime * _speedMultiplier * Speed)
				Persona.transform.Translate(new Vector3(dx, 0));
			else Persona.transform.Translate(
				new Vector3(-10, 0) * Time.fixedDeltaTime * _speedMultiplier * Speed);
		}

		else if (dy < 0)
		{
			if (dy >= -10 * Time.fixedDeltaTime * _speedMultiplier * Speed)
				Persona.transform.Translate(new Vector3(0, dy));
			else Persona.transform.Translate(
				new Vector3(0, -10) * Time.fixedDeltaTime * _speedMultiplier * Speed);
		}
		else if (dy > 0)
		{
			if (dy <= 10 * Time.fixedDeltaTime * _speedMultiplier * Speed)
				Persona.transform.Translate(new Vector3(0, dy));
			else Persona.transform.Translate(
				new Vector3(0, 10) * Time.fixedDeltaTime * _speedMultiplier * Speed);
		}

		else if (dx == 0 && dy == 0)
		{
			// Arrival re-enables planning in Update.
			_stay = true;
		}
	}
}
