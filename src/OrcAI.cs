using UnityEngine;
using Plugins;
using FSM;

// Base scirpt for enemy AI
public class OrcAI : MonoBehaviour
{
    // Basic information
    public int state = (int)EnemyState.Patrol;

    public float playerDistance;

    public float rotateSpeed;

    public float distFromCamp;

    public float speed = 6.0f;

    public float MinDist;

    public float MaxDist;

    public float shotSpeed;

    public GameObject Shot;

    public float OrcAttackSpeed;

    public float attackTime;

    //obtaining the location of the target
    public static GameObject Target;

    // eval shot variables
    public Sprite shotSprite;

    public float angle;

    public GameObject campFire;


    public StateMachine<OrcAI> stateMachine { get; set; }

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

    public void Start()
    {
        // Create the current gamestate
        stateMachine = new StateMachine<OrcAI>(this);
        stateMachine.ChangeState(OrcPatrolState.Instance);

        // Get the location of the target in unity
        GetTarget();
    }
    //Called every frame
    public void Update()
    {

        // GetTarget must have found a Player-tagged object before the first Update.
        playerDistance = Vector3.Distance(this.transform.position,
            Target.transform.position);

        //switch to "attack" when the player comes close
        if (state == (int)EnemyState.Patrol && playerDistance <= 8)
        {
            // Orcs engage at 8 units or closer and return to Patrol only at 15 or more; between
            // them the state holds.
            state = (int)EnemyState.Attack;
        }

        // when th enemy is too far away for the player, return to the patrol
        if (state == (int)EnemyState.Attack && playerDistance >= 15)
        {
            state = (int)EnemyState.Patrol;
        }

        stateMachine.Update();
        // The cooldown falls in every state, so OrcShoot fires at once after a long gap.
        attackTime -= Time.deltaTime;

    }

    /// <summary>
    /// This only moves; shots come from OrcShoot.
    /// </summary>
    public void MoveToPlayer()
    {
        this.transform.LookAt(GameManager.PlayerInstance.transform);


        if (Vector3.Distance(this.transform.position, GameManager.PlayerInstance.transform.position) >= MinDist)
        {
            this.transform.position += transform.forward * speed * Time.deltaTime;
        }
    }

    public void MoveToCamp()
    {
        // campFire stays null until OnTriggerEnter meets a collider tagged CampFire, so that
        // contact must come first.
        this.transform.LookAt(campFire.transform);


        // Stops 2.9 units short of the camp fire's position.
        if (Vector3.Distance(this.transform.position, campFire.transform.position) >= 2.9)
        {
            this.transform.position += transform.forward * speed * Time.deltaTime;
        }
    }

    public void OrcShoot()
    {
        if (attackTime <= 0)
        {
            OneNormalShot(180.0f);

            // Example: OrcAttackSpeed 1.5 gives at most one shot every 1.5 seconds.
            attackTime = OrcAttackSpeed;

        }

    }

    void OneNormalShot(float offset)
    {
        GameObject shotIns = Instantiate(Shot, this.transform.position, this.transform.rotation * Quaternion.Euler(0.0f, offset, 0.0f));
        shotIns.GetComponent<SpriteRenderer>().sprite = shotSprite;
        shotIns.GetComponent<EnemyShot>().owner = this.gameObject;
        shotIns.transform.Rotate(new Vector3(-90, 0, -90));
        shotIns.GetComponent<Rigidbody>().velocity = (GameManager.PlayerInstance.transform.position - this.transform.position).normalized * shotSpeed;
    }

    void instantiateShot(float offset)
    {
        GameObject shotIns = Instantiate(Shot, this.transform.position, this.transform.rotation * Quaternion.Euler(0.0f, offset, 0.0f));
        shotIns.GetComponent<SpriteRenderer>().sprite = shotSprite;
        shotIns.GetComponent<EnemyShot>().owner = this.gameObject;
        shotIns.transform.Rotate(new Vector3(-90, 0, -90));

        // move towards the player
        shotIns.GetComponent<Rigidbody>().velocity = (GameManager.PlayerInstance.transform.position - this.transform.position).normalized * shotSpeed;
    }

    void CircleShot(int numOfProjectiles)
    {
        float angleStep = 360f / numOfProjectiles; // make circle 360;
        // This local angle hides the public field angle.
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
            bul.GetComponent<SpriteRenderer>().sprite = shotSprite;
            bul.GetComponent<EnemyShot>().owner = this.gameObject;
            bul.GetComponent<Rigidbody>().velocity = new Vector3(bulDir.x, 0, bulDir.y);
            bul.transform.rotation = Quaternion.Euler(-90, angle, 90);
            angle += angleStep;
        }
    }

    void BurstShot(int numOfProjectiles)
    {
        // Example with 3 shots: step 60, start 90 before the player's bearing, so shots fly at
        // -90, -30 and +30.
        float angleStep = 180f / numOfProjectiles;
        Vector3 from = GameManager.PlayerInstance.transform.position - this.transform.position;

        // Start angle: direction to the player minus 90 degrees
        float angle = Mathf.Atan2(from.x, from.z) * Mathf.Rad2Deg - 90; //angle


        // Own position
        Vector3 ownPos = transform.position;
        Debug.Log(angle);
        for (int i = 0; i <= numOfProjectiles-1; i++)
        {
        
            // Point on the circle for this shot
            // offset starting position for bullets
            // x position 
            float bulDirX = ownPos.x + Mathf.Sin(((angle) * Mathf.PI) / 180) * 1;
            // y position 
            float bulDirY = ownPos.y + Mathf.Cos(((angle) * Mathf.PI) / 180) * 1;
            // Get x and y position based on angle
            Vector3 bulMoveVector = new Vector3(bulDirX, bulDirY, ownPos.z);
            // create the normali for the enemy bullet
            Vector3 bulDir = (bulMoveVector - ownPos).normalized * 20;
            GameObject bul = Instantiate(Shot, ownPos, Quaternion.identity);
            bul.GetComponent<SpriteRenderer>().sprite = shotSprite;
            bul.GetComponent<EnemyShot>().owner = this.gameObject;
            // Velocity size is always 20 here; shotSpeed is not used.
            bul.GetComponent<Rigidbody>().velocity = new Vector3(bulDir.x, 0, bulDir.y);
            bul.transform.rotation = Quaternion.Euler(-90, angle, 90);
            angle += angleStep;
        }
    }

    void OnTriggerEnter(Collider col)

    {
        // Each tagged trigger entered replaces the stored camp fire; one of the two colliders must
        // be a trigger for this to run.
        if (col.tag == "CampFire")
        {
            campFire = col.gameObject;
        }
    }

    private enum EnemyState
    {
        Patrol = 0,
        Attack = 1
    }
}
