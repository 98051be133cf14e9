/*
 * Drives the player vehicle. At start it loads the chosen car's speed and hit count, then moves
 * the car forward every physics step and steers it with a floating joystick or by holding either
 * half of the screen. Enemy collisions lower the current health kept on the Canvas's GameHolder,
 * swap smoke effects and start a blinking invincibility period; at zero health they run the
 * explosion, screenshot and game-over flow. Revive restores the stats and teleports the car to the
 * SpawnPoint, setting UIManager's restartStatus, which Update clears once the car passes the
 * Center object. A 3x3 ring of ground tiles is moved around the car as it enters neighbouring
 * tiles.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Player : MonoBehaviour
{
	public GameObject camera;

	public GameObject startGround;

	/// <summary>
	/// A 3x3 tile ring indexed by position: 1 2 3 is the +z row, 4 0 5 the middle row and 6 7 8 the
	/// -z row, with lower x on the left. After any swap, 0 is the tile the car last entered.
	/// </summary>
	public GameObject[] grounds;

	public GameObject[] smokes;

	public GameObject boomEffect;

	public float playeSpeed = 10f;

	/// <summary>
	/// Hits the car can take. Start overwrites it from the vehicle table and upgrades.
	/// </summary>
	public int playerHelth = 3;

	/// <summary>
	/// Seconds of blinking invincibility after a hit or a revive. Start sets it to 5.
	/// </summary>
	private int invincivleTime;

	/// <summary>
	/// Degrees per fixed step for screen-half steering. It ramps up while the pointer is held and
	/// resets to 1 on release.
	/// </summary>
	private float rotSpeed = 1f;

	private GameObject currentSmoke;

	private GameObject centerGameobject;

	private GameObject lastGameobject;

	/// <summary>
	/// Camera position recorded at death. It stays zero until then, and Update holds the camera
	/// here during a shake while restarting.
	/// </summary>
	private Vector3 deathCamera;

	/// <summary>
	/// True for 0.5 s after Revive. This keeps Update from ending the restart phase at the same
	/// moment it begins.
	/// </summary>
	private bool reviveStatus;

	private DateTime time1;

	/// <summary>
	/// 0 uses the floating joystick (Fixesecond, called from Update). 1 uses screen-half steering
	/// in FixedUpdate.
	/// </summary>
	public int controlMode { get; set; }

	public int RotValue = 200;

	private void Start()
	{
		// In MainScene, stops the particle system on the Player's "jiaxue" child when the scene
		// starts.
		if ("MainScene" == SceneManager.GetActiveScene().name)
		{
			GameObject.Find("Player").transform.Find("jiaxue").GetComponent<ParticleSystem>()
				.Stop();
		}
		int playerCar = Data.init.GetPlayerCar();
		// Looks for the vehicle whose ID matches the saved car. If none matches, speed and health
		// keep their inspector values and no model is spawned.
		for (int i = 0; i < GetVehicle.GetVehicle_table.Vehicle.Count; i++)
		{
			if (GetVehicle.GetVehicle_table.Vehicle[i].ID != playerCar)
			{
				continue;
			}
			playeSpeed = GetVehicle.GetVehicle_table.Vehicle[i].MovingSpeed;
			playerHelth = GetVehicle.GetVehicle_table.Vehicle[i].ImpactNum;
			GameObject.Find("Canvas").GetComponent<GameHolder>().playerCHealth = playerHelth;
			// Upgrade info index 2 adds to speed and index 1, truncated to int, adds to hits. For
			// example, ImpactNum 3 with a bonus of 1.0 gives 4.
			if (Data.init.GetIsUpgrade(playerCar))
			{
				playeSpeed += Data.init.GetUpgradeInfo(playerCar)[2];
				playerHelth += (int)Data.init.GetUpgradeInfo(playerCar)[1];
				GameObject.Find("Canvas").GetComponent<GameHolder>().playerCHealth = playerHelth;
			}
			// While restarting, the model is spawned, the car is placed at the SpawnPoint
			// flattened to y = 0 and the joystick is hidden. Update ends this phase once the car
			// reaches the Center's z.
			if (UIManager.ui.restartStatus)
			{
				Instantiate(Resources.Load<GameObject>(GetVehicle.GetVehicle_table.Vehicle[i].Model), transform);
				transform.position = new Vector3(GameObject.Find("SpawnPoint").transform.position.x, 0f, GameObject.Find("SpawnPoint").transform.position.z);
				transform.rotation = GameObject.Find("SpawnPoint").transform.rotation;
				GameObject.Find("Canvas").transform.Find("Joystick").gameObject.SetActive(false);
			}
			else
			{
				Instantiate(Resources.Load<GameObject>(GetVehicle.GetVehicle_table.Vehicle[i].Model), transform);
			}
			break;
		}
		// playerHealth keeps the starting maximum, which Revive reads back. playerCHealth is the
		// current count that hits lower.
		GameObject.Find("Canvas").GetComponent<GameHolder>().playerHealth = playerHelth;
		centerGameobject = startGround;
		invincivleTime = 5;
		controlMode = Data.init.GetControlMode();
	}

	private void Update()
	{
		// Ends the restart phase once the car has driven up to the Center's z, and re-enables the
		// joystick. reviveStatus blocks this for the first 0.5 s after Revive.
		if (transform.position.z >= GameObject.Find("Center").transform.position.z && UIManager.ui.restartStatus && !reviveStatus)
		{
			UIManager.ui.restartStatus = false;
			UIManager.ui.joystickStatus = true;
			return;
		}
		// The camera follows at height 11.5 and 14 units behind in z, except while shaking. A
		// shake during a restart pins it at the death position.
		if (!camera.GetComponent<CameraShack>().isshakeCamera && !UIManager.ui.restartStatus)
		{
			camera.transform.position = new Vector3(transform.position.x, 11.5f, transform.position.z - 14f);
		}
		else if (camera.GetComponent<CameraShack>().isshakeCamera && UIManager.ui.restartStatus)
		{
			// Before any death deathCamera is zero, so the frame returns early and skips the
			// health UI and joystick checks.
			if (deathCamera == Vector3.zero)
			{
				return;
			}
			camera.transform.position = deathCamera;
		}
		// Above 2 hits left, smoke and the low-health overlay are cleared. At exactly 2 only the
		// overlay is hidden. At 1 or less both stay as OnCollisionEnter set them.
		if (GameObject.Find("Canvas").GetComponent<GameHolder>().playerCHealth > 2)
		{
			ClearSmoke();
			if (GameObject.Find("Canvas").transform.Find("Challenge Interface").transform.Find("LowHealth")
				.gameObject.activeSelf)
			{
				GameObject.Find("Canvas").transform.Find("Challenge Interface").transform.Find("LowHealth")
					.gameObject.SetActive(false);
			}
		}
		else if (GameObject.Find("Canvas").GetComponent<GameHolder>().playerCHealth > 1 && GameObject.Find("Canvas").transform.Find("Challenge Interface").transform.Find("LowHealth")
			.gameObject.activeSelf)
		{
			GameObject.Find("Canvas").transform.Find("Challenge Interface").transform.Find("LowHealth")
				.gameObject.SetActive(false);
		}
		if (controlMode == 0 && UIManager.ui.joystickStatus)
		{
			Fixesecond();
		}
	}

	private void FixedUpdate()
	{
		// Forward motion runs every fixed step while the component is enabled. Inside FixedUpdate,
		// Time.deltaTime returns the fixed step, so playeSpeed is in units per second.
		transform.Translate(Vector3.forward * Time.deltaTime * playeSpeed);
		if (controlMode == 1 && UIManager.ui.joystickStatus)
		{
			if (Input.GetMouseButton(0))
			{
				// The turn rate rises by 0.5 per held step from 1 to a cap of 5. The first held
				// step turns 1.5 degrees, and the cap is reached on the eighth.
				if (rotSpeed < 5f)
				{
					rotSpeed += 0.5f;
				}
				// The right half of the screen turns clockwise about y and the left half turns the
				// other way. The 10-degree target lies beyond one step, so rotSpeed alone sets how
				// far the car turns.
				if (Input.mousePosition.x - Screen.width / 2f >= 0f)
				{
					transform.rotation = Quaternion.RotateTowards(transform.rotation, Quaternion.Euler(transform.rotation.eulerAngles + Vector3.up * 10f), rotSpeed);
				}
				if (Input.mousePosition.x - Screen.width / 2f < 0f)
				{
					transform.rotation = Quaternion.RotateTowards(transform.rotation, Quaternion.Euler(transform.rotation.eulerAngles + Vector3.up * -10f), rotSpeed);
				}
			}
			if (Input.GetMouseButtonUp(0))
			{
				rotSpeed = 1f;
			}
		}
	}

	private void Fixesecond()
	{
		// Shows the joystick at the pointer on press and hides it on release, for both the first
		// touch and the mouse. Both paths place it at Input.mousePosition.
		if (Input.touchCount > 0)
		{
			switch (Input.GetTouch(0).phase)
			{
			case TouchPhase.Began:
				GameObject.Find("Canvas").transform.Find("Joystick").gameObject.SetActive(true);
				GameObject.Find("Joystick").transform.position = Input.mousePosition;
				break;
			case TouchPhase.Ended:
				GameObject.Find("Canvas").transform.Find("Joystick").gameObject.SetActive(false);
				break;
			}
		}
		if (Input.GetMouseButtonDown(0))
		{
			GameObject.Find("Canvas").transform.Find("Joystick").gameObject.SetActive(true);
			GameObject.Find("Joystick").transform.position = Input.mousePosition;
		}
		else if (Input.GetMouseButtonUp(0))
		{
			GameObject.Find("Canvas").transform.Find("Joystick").gameObject.SetActive(false);
		}
	}

	public void Revive()
	{
		// Clears the warning circle's fill and hides the warning and its big circle.
		GameObject.Find("Player").transform.Find("Warning").transform.Find("Circle").gameObject.GetComponent<Image>().fillAmount = 0f;
		GameObject.Find("Player").transform.Find("Warning").transform.Find("BigCircle")
			.gameObject.SetActive(false);
		GameObject.Find("Player").transform.Find("Warning").gameObject.SetActive(false);
		// Starts from the stored maximum. The vehicle lookup below replaces it, and resets the
		// current health, when a matching car is found.
		playerHelth = GameObject.Find("Canvas").GetComponent<GameHolder>().playerHealth;
		int playerCar = Data.init.GetPlayerCar();
		for (int i = 0; i < GetVehicle.GetVehicle_table.Vehicle.Count; i++)
		{
			if (GetVehicle.GetVehicle_table.Vehicle[i].ID != playerCar)
			{
				continue;
			}
			playeSpeed = GetVehicle.GetVehicle_table.Vehicle[i].MovingSpeed;
			playerHelth = GetVehicle.GetVehicle_table.Vehicle[i].ImpactNum;
			GameObject.Find("Canvas").GetComponent<GameHolder>().playerCHealth = playerHelth;
			if (Data.init.GetIsUpgrade(playerCar))
			{
				playeSpeed += Data.init.GetUpgradeInfo(playerCar)[2];
				playerHelth += (int)Data.init.GetUpgradeInfo(playerCar)[1];
				GameObject.Find("Canvas").GetComponent<GameHolder>().playerCHealth = playerHelth;
			}
			break;
		}
		Destroy(currentSmoke);
		// A trigger collider raises no collision callbacks, so enemies pass through during the
		// blink. PlayerInvincible turns the trigger off again at the end.
		GameObject.FindWithTag("PlayerModel").GetComponent<BoxCollider>().isTrigger = true;
		StartCoroutine(PlayerInvincible(invincivleTime));
		// Puts the car at the SpawnPoint, flattened to y = 0 and facing the spawn's rotation.
		Vector3 position = GameObject.Find("SpawnPoint").transform.position;
		position.y = 0f;
		transform.position = position;
		transform.rotation = GameObject.Find("SpawnPoint").transform.rotation;
		// restartStatus makes Update let the car drive back until it passes Center. reviveStatus
		// holds that check off until IRevive clears it.
		UIManager.ui.restartStatus = true;
		reviveStatus = true;
		UIManager.ui.ComboReset();
		// Level_1 and Level_4 each notify their own countdown component.
		if (SceneManager.GetActiveScene() == SceneManager.GetSceneByName("Level_1"))
		{
			CountDown.countdown.CountdownFail();
		}
		else if (SceneManager.GetActiveScene() == SceneManager.GetSceneByName("Level_4"))
		{
			DestroyVehicle.destroyvehicle.CountdownFail();
		}
		StartCoroutine(IRevive());
	}

	private IEnumerator IRevive()
	{
		yield return new WaitForSeconds(0.5f);
		reviveStatus = false;
	}

	private IEnumerator PlayerInvincible(int time)
	{
		// Counts down from time / 0.1 to 0, one step per 0.1 s, so a time of 5 blinks for roughly
		// 5 seconds. Even steps set the shader's _Alpha to 1 and odd steps set it to 0.5.
		for (int i = (int)(time / 0.1f); i >= 0; i--)
		{
			if (i % 2 == 0)
			{
				GameObject.FindWithTag("PlayerModel").GetComponent<Renderer>().material.SetFloat("_Alpha", 1f);
				// Besides the model root, only children among the first five whose names contain
				// SA_Veh are faded.
				for (int j = 0; j < 5; j++)
				{
					if (j < GameObject.FindWithTag("PlayerModel").transform.childCount && j <= GameObject.FindWithTag("PlayerModel").transform.childCount && GameObject.FindWithTag("PlayerModel").transform.GetChild(j).name.Contains("SA_Veh"))
					{
						GameObject.FindWithTag("PlayerModel").transform.GetChild(j).GetComponent<Renderer>().material.SetFloat("_Alpha", 1f);
					}
				}
			}
			else
			{
				GameObject.FindWithTag("PlayerModel").GetComponent<Renderer>().material.SetFloat("_Alpha", 0.5f);
				for (int k = 0; k < 5; k++)
				{
					if (k < GameObject.FindWithTag("PlayerModel").transform.childCount && GameObject.FindWithTag("PlayerModel").transform.GetChild(k).name.Contains("SA_Veh"))
					{
						GameObject.FindWithTag("PlayerModel").transform.GetChild(k).GetComponent<Renderer>().material.SetFloat("_Alpha", 0.5f);
					}
				}
			}
			yield return new WaitForSeconds(0.1f);
		}
		// Finishes opaque and makes the collider solid again, which ends invincibility.
		GameObject.FindWithTag("PlayerModel").GetComponent<Renderer>().material.SetFloat("_Alpha", 1f);
		GameObject.FindWithTag("PlayerModel").GetComponent<BoxCollider>().isTrigger = false;
	}

	private void OnCollisionEnter(Collision other)
	{
		// The first contact is used only for the debug ray at the end.
		ContactPoint contactPoint = other.contacts[0];
		if (other.gameObject.tag == "Enemy")
		{
			// Every enemy hit costs the enemy one health. The player also loses one, unless the
			// invincibility pickup is active.
			other.gameObject.GetComponent<Track>().health--;
			camera.GetComponent<CameraShack>().isshakeCamera = true;
			if (!PickUp.Isbuff_invincible)
			{
				GameObject.Find("Canvas").GetComponent<GameHolder>().playerCHealth--;
				UIManager.ui.ModifyHealth();
			}
			// Remaining health picks the reaction. Above 2 gives a light shock; 2 adds the first
			// smoke level; 1 adds heavier smoke, a mid shock and the pulsing low-health overlay; 0
			// or below destroys the car. Each non-fatal branch also starts invincibility.
			if (GameObject.Find("Canvas").GetComponent<GameHolder>().playerCHealth > 2)
			{
				UIManager.ui.PlayLiteShock();
				GameObject.FindWithTag("PlayerModel").GetComponent<BoxCollider>().isTrigger = true;
				StartCoroutine(PlayerInvincible(invincivleTime));
			}
			else if (GameObject.Find("Canvas").GetComponent<GameHolder>().playerCHealth == 2)
			{
				ClearSmoke();
				// Smoke is parented under the Smoke object so ClearSmoke can find it, and
				// currentSmoke keeps it for Revive.
				currentSmoke = Instantiate(smokes[1], GameObject.Find("Smoke").transform);
				UIManager.ui.PlayLiteShock();
				GameObject.FindWithTag("PlayerModel").GetComponent<BoxCollider>().isTrigger = true;
				StartCoroutine(PlayerInvincible(invincivleTime));
			}
			else if (GameObject.Find("Canvas").GetComponent<GameHolder>().playerCHealth == 1)
			{
				ClearSmoke();
				currentSmoke = Instantiate(smokes[2], GameObject.Find("Smoke").transform);
				UIManager.ui.PlayMidShock();
				GameObject.Find("Canvas").transform.Find("Challenge Interface").Find("LowHealth")
					.gameObject.SetActive(true);
				GameObject.Find("Canvas").transform.Find("Challenge Interface").Find("LowHealth")
					.GetComponent<LowHealth>()
					.StartCoroutine("LowHealthA");
				GameObject.FindWithTag("PlayerModel").GetComponent<BoxCollider>().isTrigger = true;
				StartCoroutine(PlayerInvincible(invincivleTime));
			}
			else if (GameObject.Find("Canvas").GetComponent<GameHolder>().playerCHealth <= 0)
			{
				// The screenshot waits for the end of the frame. In MainScene it also finishes the
				// game-over; it runs on the Canvas, because the other scenes deactivate the player
				// below, which would stop it there.
				UIManager.ui.StartCoroutine(ScreenShot());
				// In MainScene, hides the bags, stops the low-health pulse with its alpha restored
				// to 1, and hides the overlay and the combo display.
				if (SceneManager.GetActiveScene() == SceneManager.GetSceneByName("MainScene"))
				{
					GameObject.Find("Canvas").transform.Find("Bags").gameObject.SetActive(false);
					GameObject.Find("Canvas").transform.Find("Challenge Interface").Find("LowHealth")
						.GetComponent<LowHealth>()
						.StopCoroutine("LowHealthA");
					Color color = GameObject.Find("Canvas").transform.Find("Challenge Interface").Find("LowHealth")
						.GetComponent<Image>().color;
					color.a = 1f;
					GameObject.Find("Canvas").transform.Find("Challenge Interface").Find("LowHealth")
						.GetComponent<Image>()
						.color = color;
					GameObject.Find("Canvas").transform.Find("Challenge Interface").Find("LowHealth")
						.gameObject.SetActive(false);
					GameObject.Find("Canvas").transform.Find("Challenge Interface").Find("Combo")
						.gameObject.SetActive(false);
				}
				// The explosion spawns at the car rotated -90 degrees on x and is destroyed after
				// 2 s.
				GameObject boom = Instantiate(boomEffect, transform.position, Quaternion.Euler(-90f, 0f, 0f));
				GameObject.Find("Canvas").transform.Find("Settlement").transform.Find("Next Pass")
					.gameObject.SetActive(false);
				// On the last level, where levelNum + 1 equals the level total, the "One more
				// game" button is hidden along with "Next Pass".
				int levelNum = GameObject.Find("Canvas").transform.Find("Level").Find("LevelNote").Find("Button")
					.GetComponent<LevelButton>()
					.levelNum;
				if (UIManager.ui.totalLevelNum == levelNum + 1)
				{
					GameObject.Find("Canvas").transform.Find("Settlement").transform.Find("One more game")
						.gameObject.SetActive(false);
				}
				// The explosion sound plays only when the saved sound setting is 1.
				if (Data.init.GetSound() == 1)
				{
					AudioSource audioSource = boom.AddComponent<AudioSource>();
					audioSource.clip = GameObject.Find("Canvas").GetComponent<AudioHolder>().boomClip;
					audioSource.Play();
				}
				Destroy(boom, 2f);
				if (SceneManager.GetActiveScene() == SceneManager.GetSceneByName("MainScene"))
				{
					GameObject.Find("Canvas").transform.Find("Joystick").gameObject.SetActive(false);
				}
				else
				{
					// Outside MainScene the game-over happens at once: level timers stop, the
					// death transform goes to GameHolder, and the car is deactivated.
					if (SceneManager.GetActiveScene() == SceneManager.GetSceneByName("Level_1"))
					{
						GameObject.Find("Main Camera").GetComponent<CountDown>().StopAllCoroutines();
					}
					else if (SceneManager.GetActiveScene() == SceneManager.GetSceneByName("Level_4"))
					{
						GameObject.Find("Main Camera").GetComponent<DestroyVehicle>().StopCoroutine("Timer");
					}
					UIManager.ui.PlayLongShock();
					GameObject.Find("Canvas").GetComponent<GameHolder>().playerDeath = transform;
					gameObject.SetActive(false);
					GameObject.Find("Canvas").transform.Find("Joystick").gameObject.SetActive(false);
					UIManager.ui.Gameover();
				}
				// Saved for Update, which pins the camera here while it shakes during a restart.
				deathCamera = camera.transform.position;
			}
		}
		Debug.DrawRay(contactPoint.point, contactPoint.normal, Color.white);
	}

	private void OnTriggerEnter(Collider other)
	{
		// Only colliders whose names contain Ground move tiles. Entering grounds[0] or an object
		// outside the ring changes nothing.
		if (!other.name.Contains("Ground"))
		{
			return;
		}
		// Example: entering grounds[2], the +z neighbour, moves the -z row 6, 7, 8 forward 300 in
		// z so it sits beyond tile 2. The order 2,6,7,8,1,3,4,0,5 then makes 2 the new centre, the
		// moved tiles the new +z row, and the old centre the new -z middle at index 7.
		if (other.gameObject == grounds[1])
		{
			grounds[6].transform.position = new Vector3(grounds[6].transform.position.x, 0f, grounds[6].transform.position.z + 300f);
			grounds[7].transform.position = new Vector3(grounds[7].transform.position.x, 0f, grounds[7].transform.position.z + 300f);
			grounds[3].transform.position = new Vector3(grounds[3].transform.position.x - 300f, 0f, grounds[3].transform.position.z);
			grounds[5].transform.position = new Vector3(grounds[5].transform.position.x - 300f, 0f, grounds[5].transform.position.z);
			grounds[8].transform.position = new Vector3(grounds[8].transform.position.x - 300f, 0f, grounds[8].transform.position.z + 300f);
			GridGroundsReplace(new int[9] { 1, 8, 6, 7, 3, 2, 5, 4, 0 });
		}
		else if (other.gameObject == grounds[2])
		{
			grounds[6].transform.position = new Vector3(grounds[6].transform.position.x, 0f, grounds[6].transform.position.z + 300f);
			grounds[7].transform.position = new Vector3(grounds[7].transform.position.x, 0f, grounds[7].transform.position.z + 300f);
			grounds[8].transform.position = new Vector3(grounds[8].transform.position.x, 0f, grounds[8].transform.position.z + 300f);
			GridGroundsReplace(new int[9] { 2, 6, 7, 8, 1, 3, 4, 0, 5 });
		}
		else if (other.gameObject == grounds[3])
		{
			// Entering the +z, +x corner moves the left column right by 300 and the -z row forward
			// by 300. Tile 6 belongs to both, so it moves on both axes.
			grounds[1].transform.position = new Vector3(grounds[1].transform.position.x + 300f, 0f, grounds[1].transform.position.z);
			grounds[4].transform.position = new Vector3(grounds[4].transform.position.x + 300f, 0f, grounds[4].transform.position.z);
			grounds[6].transform.position = new Vector3(grounds[6].transform.position.x + 300f, 0f, grounds[6].transform.position.z + 300f);
			grounds[7].transform.position = new Vector3(grounds[7].transform.position.x, 0f, grounds[7].transform.position.z + 300f);
			grounds[8].transform.position = new Vector3(grounds[8].transform.position.x, 0f, grounds[8].transform.position.z + 300f);
			GridGroundsReplace(new int[9] { 3, 7, 8, 6, 2, 1, 0, 5, 4 });
		}
		else if (other.gameObject == grounds[4])
		{
			grounds[3].transform.position = new Vector3(grounds[3].transform.position.x - 300f, 0f, grounds[3].transform.position.z);
			grounds[5].transform.position = new Vector3(grounds[5].transform.position.x - 300f, 0f, grounds[5].transform.position.z);
			grounds[8].transform.position = new Vector3(grounds[8].transform.position.x - 300f, 0f, grounds[8].transform.position.z);
			GridGroundsReplace(new int[9] { 4, 3, 1, 2, 5, 0, 8, 6, 7 });
		}
		else if (other.gameObject == grounds[5])
		{
			grounds[1].transform.position = new Vector3(grounds[1].transform.position.x + 300f, 0f, grounds[1].transform.position.z);
			grounds[4].transform.position = new Vector3(grounds[4].transform.position.x + 300f, 0f, grounds[4].transform.position.z);
			grounds[6].transform.position = new Vector3(grounds[6].transform.position.x + 300f, 0f, grounds[6].transform.position.z);
			GridGroundsReplace(new int[9] { 5, 2, 3, 1, 0, 4, 7, 8, 6 });
		}
		else if (other.gameObject == grounds[6])
		{
			grounds[1].transform.position = new Vector3(grounds[1].transform.position.x, 0f, grounds[1].transform.position.z - 300f);
			grounds[2].transform.position = new Vector3(grounds[2].transform.position.x, 0f, grounds[2].transform.position.z - 300f);
			grounds[5].transform.position = new Vector3(grounds[5].transform.position.x - 300f, 0f, grounds[5].transform.position.z);
			grounds[8].transform.position = new Vector3(grounds[8].transform.position.x - 300f, 0f, grounds[8].transform.position.z);
			grounds[3].transform.position = new Vector3(grounds[3].transform.position.x - 300f, 0f, grounds[3].transform.position.z - 300f);
			GridGroundsReplace(new int[9] { 6, 5, 4, 0, 8, 7, 3, 1, 2 });
		}
		else if (other.gameObject == grounds[7])
		{
			grounds[1].transform.position = new Vector3(grounds[1].transform.position.x, 0f, grounds[1].transform.position.z - 300f);
			grounds[2].transform.position = new Vector3(grounds[2].transform.position.x, 0f, grounds[2].transform.position.z - 300f);
			grounds[3].transform.position = new Vector3(grounds[3].transform.position.x, 0f, grounds[3].transform.position.z - 300f);
			GridGroundsReplace(new int[9] { 7, 4, 0, 5, 6, 8, 1, 2, 3 });
		}
		else if (other.gameObject == grounds[8])
		{
			grounds[1].transform.position = new Vector3(grounds[1].transform.position.x + 300f, 0f, grounds[1].transform.position.z - 300f);
			grounds[2].transform.position = new Vector3(grounds[2].transform.position.x, 0f, grounds[2].transform.position.z - 300f);
			grounds[3].transform.position = new Vector3(grounds[3].transform.position.x, 0f, grounds[3].transform.position.z - 300f);
			grounds[4].transform.position = new Vector3(grounds[4].transform.position.x + 300f, 0f, grounds[4].transform.position.z);
			grounds[6].transform.position = new Vector3(grounds[6].transform.position.x + 300f, 0f, grounds[6].transform.position.z);
			GridGroundsReplace(new int[9] { 8, 0, 5, 4, 7, 6, 2, 3, 1 });
		}
	}

	private void OnTriggerStay(Collider other)
	{
	}

	private IEnumerator AddSpeed()
	{
		yield return new WaitForSeconds(1f);
	}

	private IEnumerator ScreenShot()
	{
		// Waiting for the end of the frame lets ReadPixels capture the finished frame from the
		// screen.
		yield return new WaitForEndOfFrame();
		int width = Screen.width;
		int height = Screen.height;
		Texture2D texture2D = new Texture2D(width, height, TextureFormat.RGB24, false);
		texture2D.ReadPixels(new Rect(0f, 0f, width, height), 0, 0);
		texture2D.Apply();
		// Each death overwrites the same Combo.png in the persistent data folder.
		string destination = Path.Combine(Application.persistentDataPath, "Combo.png");
		File.WriteAllBytes(destination, texture2D.EncodeToPNG());
		Destroy(texture2D);
		// In MainScene the game-over finishes here, so the capture is taken before Gameover runs.
		// The Victory and Fail panels are switched off after it.
		if (SceneManager.GetActiveScene() == SceneManager.GetSceneByName("MainScene"))
		{
			GameObject.Find("Canvas").transform.Find("Bags").gameObject.SetActive(false);
			GameObject.Find("Canvas").transform.Find("Challenge Interface").Find("LowHealth")
				.GetComponent<LowHealth>()
				.StopCoroutine("LowHealthA");
			Color color = GameObject.Find("Canvas").transform.Find("Challenge Interface").Find("LowHealth")
				.GetComponent<Image>().color;
			color.a = 1f;
			GameObject.Find("Canvas").transform.Find("Challenge Interface").Find("LowHealth")
				.GetComponent<Image>()
				.color = color;
			GameObject.Find("Canvas").transform.Find("Challenge Interface").Find("LowHealth")
				.gameObject.SetActive(false);
			GameObject.Find("Canvas").transform.Find("Challenge Interface").Find("Combo")
				.gameObject.SetActive(false);
			UIManager.ui.Scorepause();
			UIManager.ui.Gameover();
			UIManager.ui.PlayLongShock();
			GameObject.Find("Canvas").GetComponent<GameHolder>().playerDeath = transform;
			gameObject.SetActive(false);
			GameObject.Find("Canvas").transform.Find("Settlement").Find("Victory")
				.gameObject.SetActive(false);
			GameObject.Find("Canvas").transform.Find("Settlement").Find("Fail")
				.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Permutes grounds so that new grounds[j] = old grounds[order[j]]. The copy into oldGrounds
	/// is needed because reading and writing grounds in place would pick up slots already
	/// overwritten. Both order and grounds must hold exactly 9 entries.
	/// </summary>
	private void GridGroundsReplace(int[] order)
	{
		GameObject[] oldGrounds = new GameObject[9];
		for (int i = 0; i < 9; i++)
		{
			oldGrounds[i] = grounds[i];
		}
		for (int j = 0; j < 9; j++)
		{
			grounds[j] = oldGrounds[order[j]];
		}
	}

	private void ClearSmoke()
	{
		if (GameObject.Find("Smoke").transform.childCount <= 0)
		{
			return;
		}
		// Destroy is deferred to the end of the frame, so childCount and child indices stay fixed
		// during the loop and every smoke child is removed.
		for (int i = 0; i < GameObject.Find("Smoke").transform.childCount; i++)
		{
			Destroy(GameObject.Find("Smoke").transform.GetChild(i).gameObject);
		}
	}
}
