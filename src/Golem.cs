/*
 * Controls a golem assembled from parts placed in named child slots. Its serializable Status lists
 * which part and colour sit in each slot, plus totals summed from the parts. SetStatus rebuilds
 * the child parts from repository prefabs and recomputes those totals, SynchStatus reads the scene
 * back into a fresh Status, and Serialize writes Status to JSON. Update acts according to which
 * singleton controller exists: it spins in the editor, wanders in the army view, or fights in the
 * arena. In the arena it starts behave once; behave seeds movement through setTarget, starts
 * CheckEnemyGolem, and cycles through explicit target, implicit target and attack, while
 * applyDamage counts runtimeHp down.
 */
using System.Collections;
using UnityEngine;

using System.Collections.Generic;

public class Golem : MonoBehaviour
{
    /// <summary>
    /// Replaced as a whole by SetStatus and SynchStatus; movement and combat read speed and damage
    /// from it.
    /// </summary>
    public Status status;

    [System.Serializable]
    public  class PartSlotPair
    {
        /// <summary>
        /// SetStatus compares this with repository Part names; SynchStatus fills it from the
        /// GameObject name with "(Clone)" removed so the two match.
        /// </summary>
        public string partname;
        public Color color;
        public Slot.SlotKey slotkey;

        /// <summary>
        /// SynchStatus builds pairs with this constructor and fills the fields afterwards.
        /// </summary>
        public PartSlotPair()
        {
        }

        public PartSlotPair(Slot.SlotKey sk, string partname, Color color)
        {
            this.partname = partname;
            this.slotkey = sk;
            this.color = color;
        }
    }

    [System.Serializable]
    public class Status
    {
        /// <summary>
        /// setPart and SetStatus iterate this without a null check, so it must be assigned before
        /// either is called.
        /// </summary>
        public List<PartSlotPair> partSlotPairs;
        public float cost;
        public float hp;

        public float damage;

        public float speed;


        /// <summary>
        /// Summed per part as hp + speed + damage by SetStatus; behave turns a victim's value into
        /// score.
        /// </summary>
        public float value;

        public Status()
        {
        }

        /// <summary>
        /// Looks for the first pair with the same slot key and overwrites its name and colour,
        /// keeping the slot, and returns the old name; otherwise appends psp and returns null. For
        /// example, with slot X holding "A", setting "B" on X returns "A".
        /// </summary>
        public string setPart(PartSlotPair psp)
        {
            //usato nel GL, controllo se ci vha gia una parte e la sostituisco

            bool found = false;
            foreach (PartSlotPair p in this.partSlotPairs)
            {
                if (p.slotkey == psp.slotkey)
                {
                    found = true;
                    string res = p.partname;
                    p.partname = psp.partname;
                    p.color = psp.color;
                    return res;
                }
            }
            if (!found)
            {
                this.partSlotPairs.Add(psp);
            }
            return null;
        }
    }

    /// <summary>
    /// Takes the first Slot under this golem with the key, then the first Part anywhere beneath
    /// that slot whose slotKeys contains the key; null when either search fails.
    /// </summary>
    public Part findPartBySlotKey(Slot.SlotKey slotkey)
    {
        Part res = null;
        Slot[] slots = this.GetComponentsInChildren<Slot>();
        Slot currentSlot = null;
        // search for the slot
        foreach (Slot slot in slots)
        {
            if (slot.slotKey == slotkey)
            {
                currentSlot = slot;
                break;
            }
        }
        if (currentSlot != null)
        {
            //search for the part in the slot
            Part[] parts = currentSlot.GetComponentsInChildren<Part>();
            if (parts != null)
            {
                foreach (Part p in parts)
                {
                    if (p.slotKeys.Contains(slotkey))
                    {
                        res = p;
                        break;
                    }
                }
            }
        }
        return res;
    }

    /// <summary>
    /// True when the last forward raycast hit nothing; shared by Update's wandering, StepTo and
    /// gotToTargetPoint.
    /// </summary>
    public bool vialibera = false;
    /// <summary>
    /// Guards Update so behave is started only once.
    /// </summary>
    private bool behaviourstarted = false;
    /// <summary>
    /// Sign of the turn applied while blocked, either 1 or -1.
    /// </summary>
    private float direction = 1;
    /// <summary>
    /// A new random direction is drawn only when more than this many seconds have passed since the
    /// last draw.
    /// </summary>
    private float secondsToMaintainDirection = 15;
    private float secondsToMaintainDirectionElapsed = 0f;

    /// <summary>
    /// JsonUtility writes only the public fields of Status and its pairs, so runtimeHp, targets and
    /// selection are not included.
    /// </summary>
    public string Serialize()
    {
        return JsonUtility.ToJson(this.status);
    }

    /// <summary>
    /// DestroyImmediate removes the old parts now, not at the end of the frame, so they are gone
    /// before the new instances are parented.
    /// </summary>
    public void SetStatus(Status status)
    {
        Part[] oldParts = this.gameObject.transform.GetComponentsInChildren<Part>();

        //remove all parts
        foreach (Part oldPart in oldParts)
        {
            DestroyImmediate(oldPart.gameObject);
        }

        // recreate parts
        this.status = status;
        // These are reset on the incoming object, now this.status, so any totals it carried are
        // discarded and calling this twice does not double them.
        status.cost = 0;
        status.hp = 0;
        status.speed = 0;
        status.damage = 0;
        status.value = 0;

        // Every matching slot and every repository part with the matching name adds one instance
        // and its stats.
        foreach (PartSlotPair psp in status.partSlotPairs)
        {
            bool found = false;

            Slot[] slots = this.transform.GetComponentsInChildren<Slot>();
            foreach (Slot slot in slots)
            {
                if (slot.slotKey.Equals(psp.slotkey))
                {
                    List<Part> parts = PartReporitory.instance.parts;
                    foreach (Part p in parts)
                    {
                        if (p != null && p.name.Equals(psp.partname))
                        {
                            found = true;

                            // The copy starts from the prefab; partValue is then copied from the
                            // source explicitly.
                            Part p2 = Object.Instantiate<Part>(p);
                            p2.transform.SetParent(slot.gameObject.transform);
                            p2.transform.localPosition = Vector3.zero;
                            p2.transform.localScale = Vector3.one;
                            p2.transform.localEulerAngles = new Vector3(-90, 0, 0);
                            p2.color = psp.color;
                            p2.partValue = p.partValue;
                            p2.colorResetted = false;
                            // Right-side slots get a negative local z scale, which mirrors the
                            // instance.
                            if (slot.slotKey == Slot.SlotKey.avambraccio_destro ||
                                slot.slotKey == Slot.SlotKey.braccio_destro ||
                                slot.slotKey == Slot.SlotKey.coscia_destra ||
                                slot.slotKey == Slot.SlotKey.gamba_destra)
                            {
                                p2.transform.localScale = new Vector3(1, 1, -1);
                            }
                            this.status.hp += p2.partValue.hp;
                            this.status.speed += p2.partValue.speed;
                            this.status.damage += p2.partValue.damage;
                            // value is the sum of each part's own hp, speed and damage.
                            this.status.value += p2.partValue.hp + p2.partValue.speed + p2.partValue.damage;
                            // Example: parts with hp/speed/damage 100/10/5 and 50/20/5 give hp
                            // 150, speed 30, damage 10 and value 115 + 75 = 190.
                            this.status.cost += p2.partValue.cost;
                        }
                    }
                }
            }
            // An unmatched pair is only logged and stays in partSlotPairs.
            if (!found)
            {
                print(psp.partname + " at " + psp.slotkey.ToString() + " not found?!?");
            }
        }
        // Combat starts from the summed max hp; applyDamage counts down from here.
        this.runtimeHp = this.status.hp;
    }

    /// <summary>
    /// Rich-text size tags for a UI text; "##,##0" rounds to a whole number with group separators,
    /// so 1234.6 shows as 1,235.
    /// </summary>
    public string getInfoText()
    {
        string text = "<size=20>Golem Stats</size>" +
             " <size=14>" +
             "\n Cost: " + this.status.cost.ToString("##,##0") +
             "\n Damage: " + this.status.damage.ToString("##,##0") +
             "\n Speed: " + this.status.speed.ToString("##,##0") +
             "\n Max Hp: " + this.status.hp.ToString("##,##0") +
             " </size>";
        return text;
    }

    /// <summary>
    /// Builds a new Status from what is in the scene; only direct children of each slot are
    /// checked, and the totals stay at their defaults of zero until SetStatus recomputes them.
    /// </summary>
    public void SynchStatus()
    {
        this.status = new Status();
        this.status.partSlotPairs = new List<PartSlotPair>();


        Slot[] slots = this.transform.GetComponentsInChildren<Slot>();
        foreach (Slot s in slots)
        {
            //prendo il figlio del cubo di slot e prendo il part
            for (int i = 0; i < s.transform.childCount; i++)
            {
                GameObject child = s.transform.GetChild(i).gameObject;
                Part part = child.GetComponent<Part>();
                if (part != null)
                {
                    PartSlotPair psp = new PartSlotPair();
                    psp.partname = part.gameObject.name.Replace("(Clone)", string.Empty);
                    psp.slotkey = s.slotKey;
                    psp.color = part.color;
                    this.status.partSlotPairs.Add(psp);
                }
            }
        }
    }

    //////////////////// LOGIC GOES HERE
    public float runtimeHp = 999999;

    void Update()
    {
        // World height is pinned to 0 every frame before any movement.
        this.transform.position = new Vector3(this.transform.position.x, 0, this.transform.position.z);

        // Editor preview: turning 70 degrees and moving 2 units per second draws a circle of
        // radius about 1.6 units; the return skips the arena code.
        if (GolemEditorController.instance != null)
        {
            transform.Rotate(new Vector3(0f, 70f * Time.deltaTime, 0f));
            transform.Translate(Vector3.forward * 2 * Time.deltaTime, Space.Self);
            return;
        }
        else if (ArmyManager.instance != null)
        {
            // Army view: a 4-unit forward raycast decides between walking and turning.
            Vector3 fwd = transform.TransformDirection(Vector3.forward);
            secondsToMaintainDirectionElapsed += Time.deltaTime;
            if (Physics.Raycast(transform.position, fwd, 4f))
            {
                //se non posso andare avanti cambio direzione di rotazione
                if (vialibera)
                {
                    // The direction is redrawn only when the golem goes from free to blocked and
                    // the timer has passed 15 seconds.
                    if (secondsToMaintainDirectionElapsed > secondsToMaintainDirection)
                    {
                        secondsToMaintainDirectionElapsed = 0;
                        if (Random.value > 0.5f)
                        {
                            direction = 1;
                        }
                        else
                        {
                            direction = -1;
                        }

                    }
                    vialibera = false;
                }
            }
            else
            {
                vialibera = true;
            }

            // Both values are redrawn each frame: speed lies in [0, 1.2] units per second and
            // turnSpeed in [0, 150000] degrees per second.
            float speed = 1.2f;
            speed -= Random.value * speed;

            float turnSpeed = 150000f;
            turnSpeed -= Random.value * turnSpeed;

            if (vialibera)
            {
                transform.Translate(Vector3.forward * speed * Time.deltaTime, Space.Self);
            }
            else
            {
                //pathinding: pretty dangerous
                transform.Rotate(Vector3.up * turnSpeed * Time.deltaTime * direction, Space.World);
            }
        }

        // Only the editor branch returns, so if the army and arena controllers both exist, both
        // blocks run in the same frame.
        if (ArenaPvcController.instance != null)
        {
            if (this.transform.localPosition.y > 1f)
            {
                // Forward speed here is status.speed / 10000 units per second, scaled by the arena
                // multiplier.
                transform.Translate(Vector3.forward * (this.status.speed / 10000f) * Time.deltaTime * ArenaPvcController.instance.speedMultiplier, Space.Self);
            }

            if (this.isSelectet && this.signal != null)
            {
                this.signal.transform.Rotate(Vector3.up * Time.deltaTime * 500f, Space.Self);
            }

            // For the current player's golem the line points to the explicit target first, then
            // the target object, and is hidden when there is neither; the frame that creates the
            // renderer only points it at the camera target.
            if (this.gPlayer == ArenaPvcController.instance.currentPlayer)
            {
                LineRenderer targeted = this.gameObject.GetComponent<LineRenderer>();

                if (targeted == null)
                {
                    targeted = this.gameObject.AddComponent<LineRenderer>();
                    targeted.shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;
                    targeted.receiveShadows = false;
                    targeted.SetPositions(new[] { this.transform.position, CameraTarget.instance.transform.position });
                    targeted.SetWidth(0f, 0.03f);
                    targeted.material = ApplicationSession.instance.matGreen;
                }
                else
                {
                    if (this.explicitTarget != Vector3.zero)
                    {
                        targeted.enabled = true;
                        targeted.SetPositions(new[] { this.transform.position, this.explicitTarget });
                    }
                    else if (this.targetObject != null)
                    {
                        targeted.enabled = true;
                        targeted.SetPositions(new[] { this.transform.position, this.targetObject.transform.position });
                    }
                    else
                    {
                        targeted.enabled = false;
                    }
                }
            }


            // Other players' golems show a line only while enemyFinder is set.
            if (this.gPlayer != ArenaPvcController.instance.currentPlayer)
            {
                if (this.gameObject.GetComponent<LineRenderer>() == null)
                {
                    this.gameObject.AddComponent<LineRenderer>();
                }

                if (ArenaPvcController.instance.enemyFinder)
                {
                    var line = this.gameObject.GetComponent<LineRenderer>();

                    line.shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;
                    line.receiveShadows = false;
                    line.SetPositions(new[] { this.transform.position, CameraTarget.instance.transform.position });
                    line.SetWidth(0f, 0.03f);
                    line.SetColors(Color.red, Color.blue);

                    // Ray normalises its direction, so the line ends 3.5 units from the camera
                    // target on the way to this golem.
                    var ray = new Ray(CameraTarget.instance.transform.position, this.transform.position - CameraTarget.instance.transform.position);
                    line.SetPositions(new[] { this.transform.position, ray.GetPoint(3.5f) });

                    this.gameObject.GetComponent<LineRenderer>().enabled = true;
                }
                else
                {
                    this.gameObject.GetComponent<LineRenderer>().enabled = false;
                }
            }

            // behave starts on the first arena frame.
            if (!this.behaviourstarted)
            {
                this.behaviourstarted = true;
                StartCoroutine(behave());
            }
        }
    }

    // returns true only when the damage kills the golem

    public bool applyDamage(float damage)
    {
        // An already dead golem reports false, so a kill, and the reward behave pays for it, is
        // counted once.
        if (this.runtimeHp <= 0)
        {
            return false;
        }

        this.runtimeHp -= damage;

        // cancel attack
        this.explicitTarget = Vector3.zero;
        this.implicitTarget = Vector3.zero;

        if (this.runtimeHp <= 0)
        {
            // The owner's lists drop the golem before Destroy, which takes effect at the end of
            // the frame.
            this.gPlayer.GolemGos.Remove(this.gameObject);
            this.gPlayer.SelectedGolemGos.Remove(this.gameObject);
            Instantiate(ApplicationSession.instance.explosionPrefab, this.transform.position, this.transform.rotation);
            Destroy(this.gameObject);
            return true;
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// Aiming at its own position makes gotToTargetPoint arrive almost at once and end in the
    /// Defend1 animation.
    /// </summary>
    private void InitToNeutralAndSetFirstTarget()
    {
        this.setTarget(this.transform.position, true);
    }

    public bool isSelectet = false;
    public GPlayer gPlayer;

    /// <summary>
    /// Adds to or removes from the owner's selected list as the flag flips.
    /// </summary>
    public void toggleSelected()
    {
        this.isSelectet = !this.isSelectet;
        if (this.isSelectet)
        {
            this.gPlayer.SelectedGolemGos.Add(this.gameObject);
        }
        else
        {
            this.gPlayer.SelectedGolemGos.Remove(this.gameObject);
        }
    }

    public GameObject signal = null;
    /// <summary>
    /// Goal for gotToTargetPoint, read on every step so it can change mid-walk.
    /// </summary>
    public Vector3 targetPoint;
    private Coroutine currentGoToTarget;
    /// <summary>
    /// Vector3.zero means no target for both implicit and explicit targets; behave and Update test
    /// against it.
    /// </summary>
    private Vector3 implicitTarget = Vector3.zero;
    private Vector3 explicitTarget = Vector3.zero;

    /// <summary>
    /// Set by SetTargetObject or CheckEnemyGolem; behave attacks it.
    /// </summary>
    private GameObject targetObject = null;

    public Golem enemyGolem;

    public bool isdebugging = false;

    /// <summary>
    /// Clearing the implicit target makes this order take precedence; on arrival behave turns it
    /// into the implicit target. An Animator must exist among the children.
    /// </summary>
    public void SetExplicitTarget(Vector3 explicitTarget)
    {
        implicitTarget = Vector3.zero;
        this.explicitTarget = explicitTarget;
        Animator animator = this.GetComponentInChildren<Animator>();
        animator.CrossFade("stepleft", 1);
    }

    public void SetTargetObject(GameObject targetObject)
    {
        this.targetObject = targetObject;
    }

    /// <summary>
    /// Once a second, treats every Golem not in the owner's list as an enemy and targets the
    /// nearest one within 5 units. Example: enemies at 7, 4 and 3 units give a target at 3. A
    /// target is never cleared here when none is near.
    /// </summary>
    private IEnumerator CheckEnemyGolem()
    {
        while (true)
        {
            yield return new WaitForSeconds(1f);

            var golems = FindObjectsOfType<Golem>();

            List<Golem> enemyGolems = new List<Golem>();

            foreach (Golem golem in golems)
            {
                if (!this.gPlayer.GolemGos.Contains(golem.gameObject))
                {
                    enemyGolems.Add(golem);
                }
            }

            if (enemyGolems.Count > 0)
            {
                var distance = 5f;
                var distanceToEnemy = 9999f;
                foreach (Golem currentEnemyGolem in enemyGolems)
                {
                    var tmpdst = Vector3.Distance(this.transform.position, currentEnemyGolem.transform.position);
                    if (tmpdst < distanceToEnemy)
                    {
                        distanceToEnemy = tmpdst;
                        if (distanceToEnemy < distance)
                        {
                            enemyGolem = currentEnemyGolem;
                            targetObject = enemyGolem.gameObject;
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Faces the point and probes 0.5 units ahead; when free it moves status.speed / 60 units per
    /// second, so speed 120 gives 2 units per second. When blocked it stays put, and a blocking
    /// friendly golem with no explicit target is asked to step aside.
    /// </summary>
    private void StepTo(Vector3 position)
    {
        transform.LookAt(position);
        Vector3 fwd = transform.TransformDirection(Vector3.forward);
        Ray ray = new Ray(transform.position, fwd);
        RaycastHit hit;
        if (Physics.Raycast(ray, out hit, 0.5f))
        {
            vialibera = false;
        }
        else
        {
            vialibera = true;
        }

        if (vialibera)
        {
            transform.Translate(Vector3.forward * (this.status.speed / 60f) * Time.deltaTime * ArenaPvcController.instance.speedMultiplier, Space.Self);
        }
        else
        {
            // hit is filled only when the raycast succeeded, which is the only way to reach this
            // branch.
            var golem = hit.collider.gameObject.GetComponent<Golem>();
            if (golem != null)
            {
                if (!golem.isMyEnemy(this) && golem.explicitTarget == Vector3.zero)
                {
                    golem.pleaseMakeRoom(this);
                }
            }
        }
    }

    /// <summary>
    /// Sends this golem to the point 1 unit beyond it on the line from the blocker through it.
    /// </summary>
    public void pleaseMakeRoom(Golem golem)
    {
        var awayPath = this.transform.position - golem.transform.position;
        var ray = new Ray(this.transform.position, awayPath);
        var pathBehind = ray.GetPoint(1);
        this.SetExplicitTarget(pathBehind);
    }

    /// <summary>
    /// Golems are enemies when their owners are different objects.
    /// </summary>
    public bool isMyEnemy(Golem golem)
    {
        return this.gPlayer != golem.gPlayer;
    }

    /// <summary>
    /// Each cycle walks to the explicit target until within 2 units, then walks to the implicit
    /// target until within 0.5 units unless an object is targeted, then attacks the target object
    /// while no explicit order exists.
    /// </summary>
    public IEnumerator behave()
    {
        InitToNeutralAndSetFirstTarget();
        StartCoroutine(CheckEnemyGolem());

        while (true)
        {
            yield return null;
            Animator animator = this.GetComponentInChildren<Animator>();
            animator.CrossFade("stepleft", 1);

            while (explicitTarget != Vector3.zero)
            {
                yield return null;
                this.debug("going to explicit target");
                StepTo(explicitTarget);

                // Distance is checked after the frame ends, once this step's movement has applied.
                yield return new WaitForEndOfFrame();

                var distanceFromExplicitTarget = Mathf.Abs(Vector3.Distance(this.transform.position, explicitTarget));
                this.debug("distanceFromExplicitTarget : " + distanceFromExplicitTarget.ToString());
                if (distanceFromExplicitTarget <= 2f)
                {
                    this.implicitTarget = explicitTarget;
                    explicitTarget = Vector3.zero;
                }
            }

            this.debug("don't have any explicit target");
            while (implicitTarget != Vector3.zero && targetObject == null)
            {
                this.debug("keep going to implicit target");
                StepTo(implicitTarget);
                var distanceFromTarget = Mathf.Abs(Vector3.Distance(this.transform.position, implicitTarget));
                if (distanceFromTarget <= 0.5f)
                {
                    implicitTarget = Vector3.zero;
                }
                yield return new WaitForEndOfFrame();
            }

            // A destroyed target compares equal to null under Unity's equality, which ends the
            // attack loop.
            while (targetObject != null && explicitTarget == Vector3.zero)
            {
                if (Mathf.Abs(Vector3.Distance(this.targetObject.transform.position, this.transform.position)) <= 1f)
                {
                    var golem = targetObject.GetComponent<Golem>();
                    // Damage is scaled by deltaTime, so status.damage acts as damage per second at
                    // multiplier 1.
                    if (golem.applyDamage(this.status.damage * Time.deltaTime * ArenaPvcController.instance.speedMultiplier))
                    {
                        // Example: cost 5000 gives 10, raised to the minimum of 20; cost 20000
                        // gives 40.
                        var reward = golem.status.cost / 500f;
                        if (reward < 20f)
                        {
                            reward = 20f;
                        }
                        this.gPlayer.status.credits += reward;
                        // Score is the victim's value (its parts' hp, speed and damage) divided
                        // by 50.
                        this.gPlayer.status.score += golem.status.value / 50f;
                    }
                }
                else
                {
                    StepTo(this.targetObject.transform.position);
                }

                yield return new WaitForEndOfFrame();
            }
        }
    }

    /// <summary>
    /// When stopPrevious is false and a walk is already running, only targetPoint changes and the
    /// running coroutine heads for the new point.
    /// </summary>
    public void setTarget(Vector3 point, bool stopPrevious)
    {
        this.targetPoint = new Vector3(point.x, point.y, point.z);
        if (stopPrevious)
        {
            if (this.currentGoToTarget != null)
            {
                this.enemyGolem = null;
                this.StopCoroutine(this.currentGoToTarget);
                this.currentGoToTarget = null;
            }
        }
        if (this.currentGoToTarget == null)
        {
            this.currentGoToTarget = this.StartCoroutine(this.gotToTargetPoint());
        }
    }

    /// <summary>
    /// Walks until within 0.05 units; while blocked it turns only direction degrees per second.
    /// </summary>
    public IEnumerator gotToTargetPoint()
    {
        yield return null;

        Animator animator = this.GetComponentInChildren<Animator>();
        animator.CrossFade("stepleft", 1);
        while (Mathf.Abs(Vector3.Distance(this.targetPoint, this.transform.position)) > 0.05f)
        {

            transform.LookAt(this.targetPoint);
            Vector3 fwd = transform.TransformDirection(Vector3.forward);
            if (Physics.Raycast(transform.position, fwd, 0.5f))
            {
                vialibera = false;
            }
            else
            {
                vialibera = true;
            }


            if (vialibera)
            {
                transform.Translate(Vector3.forward * (this.status.speed / 60f) * Time.deltaTime * ArenaPvcController.instance.speedMultiplier, Space.Self);
            }
            else
            {
                //pathinding: pretty dangerous
                transform.Rotate(Vector3.up * Time.deltaTime * direction, Space.World);
            }

            yield return new WaitForEndOfFrame();
        }

        yield return null;
        // On arrival the goal is reset to zero and the golem switches to the Defend1 animation.
        this.targetPoint = Vector3.zero;
        this.GetComponentInChildren<Animator>().CrossFade("Defend1", 1f);
        StopCoroutine(this.currentGoToTarget);
        this.currentGoToTarget = null;

        yield return null;
    }

    /// <summary>
    /// Prints only when isdebugging is set.
    /// </summary>
    public void debug(string msg)
    {
        if (this.isdebugging)
        {
            print(msg);
        }
    }
}
