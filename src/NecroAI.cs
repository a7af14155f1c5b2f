using UnityEngine;
using System.Collections;
using Plugins;
using FSM;

// Base scirpt for enemy AI
public class NecroAI : MonoBehaviour
{
    // Basic information
    public int state = (int)EnemyState.Patrol;

    public bool switchState = false;

    public float playerDistance;

    public float MinDist;

    public float MaxDist;

    public float MoveTime;

    private float moveTimer = 0;

    public float shotSpeed;

    public float speed = 5.0f;

    public GameObject Shot;

    public float GoblinAttackSpeed;

    public float attackTime;

    //obtaining the location of the target
    public static GameObject Target;

    // eval shot variables
    public Sprite shotSprite;
    public bool Burst = false;
    public bool circleShot = false;

    public float range = 1f;
    public GameObject Minion;

    public float pulse;


    public StateMachine<NecroAI> stateMachine { get; set; }

    public float timeTilNextMove;
    public Vector3 StartingPoint;
    public Vector3 nextPos;

    //Called when the script is being loaded.
    public void Start()
    {
        //Get Default position
        StartingPoint = this.transform.position;

        // Create the current gamestate
        stateMachine = new StateMachine<NecroAI>(this);
        stateMachine.ChangeState(NecroPatrol.Instance);

        // Get the location of the target in unity
        GetTarget();
    }
    //Called every frame
    public void Update()
    {
        // GetTarget must have found a Player-tagged object before the first Update.
        playerDistance = Vector3.Distance(this.transform.position,
            Target.transform.position);

        // Attack at 5 units or closer, Patrol again only at 15 or more; between them the state
        // holds.
        if (state == (int)EnemyState.Patrol && playerDistance <= 5)
        {
            state = (int)EnemyState.Attack;
        }

        if (state == (int)EnemyState.Attack && playerDistance >= 15)
        {
            state = (int)EnemyState.Patrol;
        }


        // State is refreshed before the state machine runs; the cooldown falls in every state.
        stateMachine.Update();
        attackTime -= Time.deltaTime;

    }

    public void MoveToPlayer()
    {
        this.transform.LookAt(GameManager.PlayerInstance.transform);
        shoot();

        //stop the enemy getting too close to the player and shoot
        if (Vector3.Distance(this.transform.position, GameManager.PlayerInstance.transform.position) >= MinDist)
        {
            this.transform.position += transform.forward * speed * Time.deltaTime;
        }
    }

    public void PulseMovement()
    {
        this.transform.LookAt(GameManager.PlayerInstance.transform);

        //stop the enemy getting too close to the player
        if (Vector3.Distance(this.transform.position, GameManager.PlayerInstance.transform.position) >= MinDist)
        {
            this.transform.position += transform.forward * speed * Time.deltaTime;
        }
    }

    public IEnumerator PulseMovementPlayer()
    {

        // Each run moves one frame's step at most; with pulse at zero or below it first waits one
        // second, then refills pulse to 1.
        if (pulse <= 0)
        {
            //break for 1 second while pulse is 0
            yield return new WaitForSeconds(1.0f);
            //on finish, reset pulse
            pulse = 1;
        }

        pulse -= Time.deltaTime;
        PulseMovement();

    }

    public void startCoroutine()
    {
        StartCoroutine(PulseMovementPlayer());
    }

    public void shoot()
    {
        if (attackTime <= 0)
        {
            // Burst alone gives a 3-shot spread, circleShot alone an 8-shot ring; neither or both
            // give one aimed shot.
            if (Burst == false && circleShot == false)
            {
                OneNormalShot(180.0f);
            }
            else if (Burst == true && circleShot == false)
            {
                // Step 30 degrees, starting 30 before the player's bearing: shots at -30, 0 and
                // +30.
                BurstShot(3, 90, 30);
            }
            else if (Burst == false && circleShot == true)
            {
                // Eight shots 45 degrees apart, the first along +Z.
                CircleShot(8);
            }
            else if(Burst == true && circleShot == true)
            {
                OneNormalShot(180.0f);
            }
            attackTime = GoblinAttackSpeed;
        }
    }

    void OneNormalShot(float offset)
    {
        GameObject shotIns = Instantiate(Shot, this.transform.position, this.transform.rotation * Quaternion.Euler(0.0f, offset, 0.0f));
        shotIns.GetComponent<EnemyShot>().owner = this.gameObject;
        shotIns.transform.Rotate(new Vector3(-90, 0, -90));
        // Aimed at the player's position at fire time; the 180 degree offset only turns the shot.
        shotIns.GetComponent<Rigidbody>().velocity = (GameManager.PlayerInstance.transform.position - this.transform.position).normalized * shotSpeed;
    }

    /// <summary>
    /// Runs for any destruction of this object, so the minions appear however it is removed.
    /// </summary>
    void OnDestroy()
    {
        SpawnArmy();

    }

    void SpawnArmy()
    {
        // Eight minions at random points within range of this object on the XZ plane; range is
        // shared with Patrol.
        for(int i = 0; i < 8; i++)
        {
            // Generate random position
            Vector2 randompos = Random.insideUnitCircle * range;

            //spawn minion
           Instantiate(Minion, new Vector3(randompos.x + transform.position.x,
                    this.transform.localPosition.y, randompos.y + transform.position.z), Quaternion.identity);

        }
    }

    void CircleShot(int numOfProjectiles)
    {
        float angleStep = 360f / numOfProjectiles; // make circle 360;
        float angle = 0f;
        // Own position
        Vector3 ownPos = transform.position;

        for (int i = 0; i <= numOfProjectiles - 1; i++)
        {
            // Point on the circle for this shot
            // offset starting position for bullets
            // x position ---- sine is Get the waveform of sine and cos;
            float bulDirX = ownPos.x + Mathf.Sin(((angle) * Mathf.PI) / 180) * 1;
            // y position ---- cos
            float bulDirY = ownPos.y + Mathf.Cos(((angle) * Mathf.PI) / 180) * 1;
            // Get x and y position based on angle
            Vector3 bulMoveVector = new Vector3(bulDirX, bulDirY, ownPos.z);
            // create the normali for the enemy bullet
            Vector3 bulDir = (bulMoveVector - ownPos).normalized * 20;
            GameObject bul = Instantiate(Shot, ownPos, Quaternion.identity);
            bul.GetComponent<EnemyShot>().owner = this.gameObject;
            bul.GetComponent<EnemyShot>().speed = (int)shotSpeed;
            // Direction y becomes world z, so angle 0 flies along +Z and 90 along +X. Velocity
            // size is a fixed 20; shotSpeed only reaches EnemyShot.speed, truncated to int.
            bul.GetComponent<EnemyShot>().velocity = new Vector3(bulDir.x, 0, bulDir.y);
            bul.GetComponent<SpriteRenderer>().sprite = shotSprite;
            bul.transform.rotation = Quaternion.Euler(-90, angle, 90);
            angle += angleStep;
        }
    }

    void BurstShot(int numOfProjectiles, float degreeOfFire, int angleOffset)
    {
        // Angle between shots across the spread of degreeOfFire
        float angleStep = degreeOfFire / numOfProjectiles;
        // Height is ignored; Atan2(x, z) is the bearing from +Z toward +X, matching the loop.
        Vector3 from = GameManager.PlayerInstance.transform.position - this.transform.position;
        // Start angle: direction to the player minus the offset
        float angle = Mathf.Atan2(from.x, from.z) * Mathf.Rad2Deg - angleOffset;
        Debug.Log(angle);
        // Own position
        Vector3 ownPos = transform.position;
        for (int i = 0; i <= numOfProjectiles-1; i++)
        {
            // Point on the circle for this shot
            // offset starting position for bullets
            // x position ---- sine is Get the waveform of sine and cos;
            float bulDirX = ownPos.x + Mathf.Sin(((angle) * Mathf.PI) / 180) * 1;
            // y position ---- cos
            float bulDirY = ownPos.y + Mathf.Cos(((angle) * Mathf.PI) / 180) * 1;
            // Get x and y position based on angle
            Vector3 bulMoveVector = new Vector3(bulDirX, bulDirY, ownPos.z);
            // create the normali for the enemy bullet
            Vector3 bulDir = (bulMoveVector - ownPos).normalized * 20;
            GameObject bul = Instantiate(Shot, ownPos, Quaternion.identity);
            bul.GetComponent<EnemyShot>().owner = this.gameObject;
            bul.GetComponent<EnemyShot>().speed = (int)shotSpeed;
            // Fixed size 20, while the single shot uses shotSpeed.
            bul.GetComponent<EnemyShot>().velocity = new Vector3(bulDir.x, 0, bulDir.y);
            bul.GetComponent<SpriteRenderer>().sprite = shotSprite;
            bul.transform.rotation = Quaternion.Euler(-90, angle, 90);
            angle += angleStep;
        }
    }

    public void Patrol()
    {
        if (timeTilNextMove >= 0)
        {
            //Move towards the offset position and not relative to parent.
            transform.position = Vector3.MoveTowards(transform.position,
                new Vector3(nextPos.x + StartingPoint.x, this.transform.localPosition.y, nextPos.y + StartingPoint.z), speed * Time.deltaTime);
            timeTilNextMove -= Time.deltaTime;

        }
        else
        {
            // The Vector2 becomes (x, y, 0); its y is read as the world z offset from
            // StartingPoint.
            nextPos = Random.insideUnitCircle * range;
            // The float argument selects the float overload, so the wait is from 1 to 1.5 seconds.
            timeTilNextMove = Random.Range(1, 1.5f);
        }

    }

    //Get the coordinate of the object on unity
    public static void GetTarget()
    {
        // If target is empty, get the player object
        if (Target == null)
        {
            // Get the target gameobject
            Target = GameObject.FindGameObjectWithTag("Player");
        }
    }

    private enum EnemyState
    {
        Patrol = 0,
        Attack = 1
    }
}
