/*
 * Drives the player character: it reads on-screen stick input, moves a CharacterController
 * relative to the camera, and runs a legacy Animation state machine with sounds and weapon
 * hitboxes. Every animation request goes through setCurrentAnimationState, which clears the state
 * flags, toggles the weapon colliders and returns the clip name to cross-fade. Combo attacks chain
 * extra clips from a coroutine, and any later state change stops that coroutine. Weapon pickups
 * arrive through collisions, mark a slot in weaponUsed and start a timed switch that moves weapon
 * models between the hand and the hanger.
 */
using UnityEngine;
using UnityEngine.AI;
using System.Collections;
using CnControls;

public class PlayerController : MonoBehaviour {

    private Animation mAnimation;
    public bool isWeaponExist = false;
    public BoxCollider[] weaponsColliders;
    public GameObject extraWeapons, extraWeaponsHanger;

    /// <summary>
    /// Indexed by the mAnimationStates value, so entries must follow the enum order. Combo clips
    /// sit past the enum: SuperAttck02 (11) reads indices 13 and 14, so at least 15 names are
    /// needed.
    /// </summary>
    public string[] animationNames;

    public NavMeshAgent _nav;

    public enum mAnimationStates
    {
        Idle,
        Walk,
        Run,
        Jump,
        GotHit,
        Defend,
        Death,
        WeaponSwitch,
        Attack,
        AttackWithArmed,
        SuperAttck01,
        SuperAttck02
    };
    //Dynamic Variables
    public bool isIdle = false;
    public bool isWalking = false;
    public bool isRunning = false;
    public bool isAttacking = false;
    public bool isJumping = false;
    public bool isSuperAttack = false;
    public bool isDefend = false;
    public bool isGotHiting = false;
    public bool isDied = false;
    public bool isWeaponSwith = false;
    public mAnimationStates currentState;

    public GameObject bloodParticle;

    private Transform _mainCameraTransform;
    private Transform _transform;
    private CharacterController _characterController;

    public int currentHealth = 100;
    public float MovementSpeed = 1f;
    /// <summary>
    /// One flag per child of extraWeapons; index i also selects child i of extraWeaponsHanger.
    /// </summary>
    public bool[] weaponUsed;

    public GameObject mapArrow;
    /// <summary>
    /// -1 means unarmed. The combo fields hold animationNames indices for the second and third
    /// combo hits.
    /// </summary>
    private int currentWeapon = -1, comboState2 = 0, comboState3 = 0;

    private SoundManager mSoundManager;
    private AudioSource mAudioSource;

    /// <summary>
    /// isWeaponLoaded blocks new pickups while a switch coroutine runs; isCollideWithRing latches
    /// so the ring check fires once per landing.
    /// </summary>
    private bool isWeaponLoaded,isCollideWithRing;

    /// <summary>
    /// Kept so setCurrentAnimationState can stop a running combo chain.
    /// </summary>
    private Coroutine comboCoroutine;

    void Awake()
    {
        // Sized from the child count, so pickups whose names are numbers must stay within that
        // range.
        weaponUsed = new bool[extraWeapons.transform.childCount];
        mSoundManager =GameObject.FindGameObjectWithTag("SoundManager").GetComponent<SoundManager>();
        mAudioSource = GetComponent<AudioSource>();
        GameConstants.PrisonerDiedCounter = 0;
        GameConstants.EnemyPrisonerDiedCounter = 0;
        GameConstants.EnemyPoliceDiedCounter = 0;
        GameConstants.PrisonerSuccessfullyEscaped = 0;
    }

	void OnEnable () {
        _mainCameraTransform = Camera.main.GetComponent<Transform>(); 
        _characterController = GetComponent<CharacterController>();
        _transform = GetComponent<Transform>();
	}

    void Start()
    {
        mAnimation = GetComponent<Animation>();
        _nav = GetComponent<NavMeshAgent>();
        // The agent stays off except during the short window opened by enemy or prisoner
        // collisions.
        _nav.enabled = false;
    }
	
	// Update is called once per frame
	public void Update () {

        // The game state is checked first, so no movement or idle fallback runs after LevelFailed
        // or outside play.
        if (GameConstants.currentGameState != GameConstants.GameState.GamePlay)
            return;

        if (isDied) return;

	    // Horizontal goes into x and Vertical into y, in camera-local space, before the conversion
	    // below.
	    var movementDirection = new Vector3(CnInputManager.GetAxis("Horizontal"), CnInputManager.GetAxis("Vertical"));
        var movementVector = Vector3.zero;

        // This threshold ignores stick drift: (0.02, 0.02) gives 0.0008, so the character neither
        // turns nor moves horizontally.
        if (movementDirection.sqrMagnitude > 0.001f)
	    {
	        movementVector = _mainCameraTransform.TransformDirection(movementDirection);
            movementVector.y = 0f;
            movementVector.Normalize();
            _transform.forward = movementVector;
        }

        // Gravity is added every frame, even with no input, so the controller keeps pressing down.
        // It is scaled by MovementSpeed along with the input.
        movementVector += Physics.gravity;
        _characterController.Move(movementVector * Time.deltaTime * MovementSpeed);

        // This returns to idle once a one-shot clip ends. Defend and an active combo are excluded
        // so they are not cut off between clips.
        if (!mAnimation.isPlaying && !isDied && !isDefend && !isSuperAttack)
            Idle();
	}
    #region ====================ANIMATIONS_METHODS===========================//
    public void Idle()
    {
        // The same-state check keeps repeated calls from restarting the cross-fade and sound.
        if (isDied || currentState == mAnimationStates.Idle)
            return;

        mSoundManager.PlaySoundWithAudioSource(mAudioSource, 100);
        mAnimation.CrossFade(setCurrentAnimationState(mAnimationStates.Idle));
        MovementSpeed = 1f;
    }
    public void Walking()
    {
        if (isDied || currentState == mAnimationStates.Walk)
            return;

        mSoundManager.PlaySoundWithAudioSource(mAudioSource, 0);
        mAnimation.CrossFade(setCurrentAnimationState(mAnimationStates.Walk));
        MovementSpeed = 1f;
    }
    public void Running()
    {
        if (isDied || currentState == mAnimationStates.Run)
            return;

        mSoundManager.PlaySoundWithAudioSource(mAudioSource, 1);
        mAnimation.CrossFade(setCurrentAnimationState(mAnimationStates.Run));
        // The running speed is three times the walk and idle speed of 1.
        MovementSpeed = 3f;
    }
    public void Jumping()
    {
        // This comparison uses clip names directly, so "Walk" and "running" must match the
        // animation clips.
        if (isDied || currentState == mAnimationStates.Jump ||mAnimation.IsPlaying("Walk") || mAnimation.IsPlaying("running"))
            return;

        mAnimation.CrossFade(setCurrentAnimationState(mAnimationStates.Jump));
        mSoundManager.PlaySound(10);
    }
    public void Defend()
    {
        if (isDied || currentState == mAnimationStates.Defend ||mAnimation.IsPlaying("Walk") || mAnimation.IsPlaying("running"))
            return;

        
        mAnimation.CrossFade(setCurrentAnimationState(mAnimationStates.Defend));
        mSoundManager.PlaySound(11);

    }
    public void DefendReleased()
    {
        isDefend = false;
    }
    public void GotHit(int hittingAmount)
    {

        // Hits are ignored entirely while defending, already reacting, walking or running. No
        // health is lost then.
        if (isDied || currentState == mAnimationStates.GotHit || isDefend ||
            mAnimation.IsPlaying("Walk") || mAnimation.IsPlaying("running"))
            return;

        mSoundManager.PlaySound(12);
        mAnimation.CrossFade(setCurrentAnimationState(mAnimationStates.GotHit));

        // Using localPosition puts the effect at the player only when the player has no
        // transformed parent.
        Instantiate(bloodParticle, new Vector3(transform.localPosition.x, transform.localPosition.y + 1.25f, transform.localPosition.z), Quaternion.identity);

        // Example: 100 health and hits of 40, 40, 30 give 60, 20, then -10, which triggers death.
        // The state change above ran while isDied was still false.
        currentHealth -= hittingAmount;
        if (currentHealth <= 0)
        {
            isDied = true;
            GameConstants.currentGameState = GameConstants.GameState.LevelFailed;
            Died();
            mapArrow.SetActive(false);
        }
    }
    public void Died()
    {
        // This guards only on the Death state, not on isDied, because GotHit sets isDied before
        // calling here. setCurrentAnimationState then takes its isDied branch.
        if (currentState == mAnimationStates.Death)
            return;

        mAnimation.CrossFade(setCurrentAnimationState(mAnimationStates.Death));
        mSoundManager.PlaySound(13); 
    }
    public void Attack()
    {

        if (isDied || currentState == mAnimationStates.Attack || mAnimation.IsPlaying("Walk") || mAnimation.IsPlaying("running"))
            return;

        mSoundManager.PlaySound(4);
        mAnimation.CrossFade(setCurrentAnimationState(mAnimationStates.Attack));

    }
    public void AttackWithArmed()
    {
        if (isDied || currentState == mAnimationStates.AttackWithArmed || mAnimation.IsPlaying("Walk") || mAnimation.IsPlaying("running"))
            return;

        // Slot 0 gets its own sound; every other slot, including unarmed -1, uses the other one.
        if (currentWeapon == 0)
            mSoundManager.PlaySound(9);
        else
            mSoundManager.PlaySound(8);

        mAnimation.CrossFade(setCurrentAnimationState(mAnimationStates.AttackWithArmed));
    }
    public void SuperAttack01()
    {
        if (isDied || currentState == mAnimationStates.SuperAttck01 || mAnimation.IsPlaying("Walk") || mAnimation.IsPlaying("running"))
            return;

        mAnimation.CrossFade(setCurrentAnimationState(mAnimationStates.SuperAttck01));
        mSoundManager.PlaySound(4);
        // The coroutine is stored only after the cross-fade, so the StopCoroutine inside
        // setCurrentAnimationState stops the previous chain, not this one.
        comboCoroutine = StartCoroutine(showComboAttack());
    }
    public void SuperAttack02()
    {
        if (isDied || currentState == mAnimationStates.SuperAttck02 || mAnimation.IsPlaying("Walk") || mAnimation.IsPlaying("running"))
            return;

        mAnimation.CrossFade(setCurrentAnimationState(mAnimationStates.SuperAttck02));

        if (currentWeapon == 0)
            mSoundManager.PlaySound(9);
        else
            mSoundManager.PlaySound(8);

        comboCoroutine = StartCoroutine(showComboAttack());
    }
    public void WeaponSwitch()
    {
        if (isDied || currentState == mAnimationStates.WeaponSwitch || mAnimation.IsPlaying("Walk") || mAnimation.IsPlaying("running"))
            return;

        mAnimation.CrossFade(setCurrentAnimationState(mAnimationStates.WeaponSwitch));
        mSoundManager.PlaySound(6);
    }

    string setCurrentAnimationState(mAnimationStates pState)
    {
        // Any new animation request cancels a pending combo chain.
        if (comboCoroutine != null)
            StopCoroutine(comboCoroutine);

        // After death, currentState is pinned to Death, but the clip for the requested state is
        // still returned.
        if (isDied)
        {
            currentState = mAnimationStates.Death;
            return animationNames[(int)pState];
        }
        // isDefend and isWeaponSwith are not reset here. isDefend is cleared only by the Idle,
        // Walk and Run cases or by DefendReleased.
        isIdle = false;
        isWalking = false;
        isRunning = false;
        isAttacking = false;
        isJumping = false;
        isSuperAttack = false;
        isGotHiting = false;
        isDied = false;

        // All hitboxes are turned off first, so they are live only during the attack cases below.
        for (int i = 0; i < weaponsColliders.Length; i++)
        {
            if(weaponsColliders[i] != null)
            weaponsColliders[i].enabled = false;
        }

        switch (pState)
        {
            case mAnimationStates.Idle:
                isIdle = true;
                isDefend = false;
                break;
            case mAnimationStates.Walk:
                isWalking = true;
                isDefend = false;
                break;
            case mAnimationStates.Run:
                isRunning = true;
                isDefend = false;
                break;
            case mAnimationStates.Jump:
                isJumping = true;
                break;
            case mAnimationStates.Attack:
                isAttacking = true;
                for (int i = 0; i < weaponsColliders.Length; i++)
                {
                    if (weaponsColliders[i] != null)
                        weaponsColliders[i].enabled = true;
                }
                break;
            case mAnimationStates.AttackWithArmed:
                isAttacking = true;
                for (int i = 0; i < weaponsColliders.Length; i++)
                {
                    if (weaponsColliders[i] != null)
                        weaponsColliders[i].enabled = true;
                }
                break;
            case mAnimationStates.SuperAttck01:
                isSuperAttack = true;
                for (int i = 0; i < weaponsColliders.Length; i++)
                {
                    if (weaponsColliders[i] != null)
                        weaponsColliders[i].enabled = true;
                }
                // For SuperAttck01 (10), the combo uses clips 12 and 13.
                comboState2 = (int)pState + 2;
                comboState3 = (int)pState + 3;
                break;
            case mAnimationStates.SuperAttck02:
                isSuperAttack = true;
                for (int i = 0; i < weaponsColliders.Length; i++)
                {
                    if (weaponsColliders[i] != null)
                        weaponsColliders[i].enabled = true;
                }
                comboState2 = (int)pState + 2;
                comboState3 = (int)pState + 3;
                break;
            case mAnimationStates.GotHit:
                isGotHiting = true;
                break;
            case mAnimationStates.Defend:
                isDefend = true;
                break;
            case mAnimationStates.Death:
                isDied = true;
                break;
            case mAnimationStates.WeaponSwitch:
                isWeaponSwith = true;
                break;
            // A value outside the enum falls back to Idle, so the returned name is always a valid
            // enum index.
            default:
                isIdle = true;
                pState = mAnimationStates.Idle;
                break;
        }
        // The switch may change pState, so the stored state and the returned name both use the
        // final value.
        currentState = pState;
        return animationNames[(int)pState];
    }
    /// <summary>
    /// The follow-up clips are cross-faded directly, so currentState stays on the super attack
    /// until the chain ends or is cancelled. Armed hits use 0.792 s steps; unarmed hits use 0.583 s
    /// steps.
    /// </summary>
    IEnumerator showComboAttack()
    {
        if (isWeaponExist)
        {
            yield return new WaitForSeconds(.792f);
            mAnimation.CrossFade(animationNames[comboState2]);
            mSoundManager.PlaySound(5);
            yield return new WaitForSeconds(.792f);
            mAnimation.CrossFade(animationNames[comboState3]);

            if (currentWeapon == 0)
                mSoundManager.PlaySound(9);
            else
                mSoundManager.PlaySound(8);

            // Clearing this flag lets Update fall back to Idle once the last clip stops.
            isSuperAttack = false;
        }
        else
        {
            yield return new WaitForSeconds(.583f);
            mAnimation.CrossFade(animationNames[comboState2]);
            mSoundManager.PlaySound(4);
            yield return new WaitForSeconds(.583f);
            mAnimation.CrossFade(animationNames[comboState3]);
            mSoundManager.PlaySound(5);
            isSuperAttack = false;
        }
    }
    #endregion ================ANIMATIONS_METHODS===========================//
    public void ShowNextWeapon(bool isNextWeapon)
    {
        // This flag is set before the coroutine starts, so pickups are refused during the 0.5 s
        // delay.
        isWeaponLoaded = true;
        StartCoroutine(ShowNextWeaponLoadAnimation(isNextWeapon));
    }
    IEnumerator ShowNextWeaponLoadAnimation(bool isNextWeapon)
    {
        WeaponSwitch();
        yield return new WaitForSeconds(.5f);

        // Every owned weapon is first shown on the hanger and every hand weapon is hidden. Only
        // the selected one is moved back to the hand below.
        for (int i = 0; i < extraWeapons.transform.childCount; i++)
        {
            if (weaponUsed[i])
                extraWeaponsHanger.transform.GetChild(i).gameObject.SetActive(true);

            extraWeapons.transform.GetChild(i).gameObject.SetActive(false);
        }

        // Cycle example with weaponUsed = [T, F, T]: -1 goes to 0, 0 goes to 2 (slot 1 is
        // skipped), and 2, the last slot, goes to -1.
        if (currentWeapon >= 0)
        {
            // A switch from the last slot goes to unarmed (-1).
            if (isNextWeapon && currentWeapon >= weaponUsed.Length - 1)
                currentWeapon = -1;
            else if (isNextWeapon)
            {
                // A false slot sets -1 until a later true slot overwrites it. If nothing follows,
                // the result is unarmed: with [T, T, F] and current 1, "next" gives -1.
                for (int i = currentWeapon + 1; i < weaponUsed.Length; i++)
                {
                    if (weaponUsed[i])
                    {
                        currentWeapon = i;
                        break;
                    }
                    else
                        currentWeapon = -1;
                }
            }

            if (currentWeapon >= 0)
            {
                bool found = false;
                // For a pickup (isNextWeapon false), currentWeapon was already set to the picked
                // slot, which is marked used, so this loop finds it at once.
                for (int i = currentWeapon; i < weaponUsed.Length; i++)
                {
                    if (weaponUsed[i])
                    {
                        currentWeapon = i;
                        found = true;
                        break;
                    }
                }

                if (found)
                {
                    isWeaponExist = true;
                    extraWeaponsHanger.transform.GetChild(currentWeapon).gameObject.SetActive(false);
                    extraWeapons.transform.GetChild(currentWeapon).gameObject.SetActive(true);
                }
            }
            else
                isWeaponExist = false;
        }
        else
        {
            // From unarmed, this selects the lowest owned slot.
            bool found = false;
            for (int i = 0; i < weaponUsed.Length; i++)
            {
                if (weaponUsed[i])
                {
                    currentWeapon = i;
                    found = true;
                    break;
                }
            }
            if (found)
            {
                isWeaponExist = true;
                extraWeaponsHanger.transform.GetChild(currentWeapon).gameObject.SetActive(false);
                extraWeapons.transform.GetChild(currentWeapon).gameObject.SetActive(true);
            }
            else
                isWeaponExist = false;
        }

        // The lock is released here, so the next pickup can be taken only after the switch
        // finishes.
        isWeaponLoaded = false;
    }

    /// <summary>
    /// This turns the agent off two seconds after a collision turns it on.
    /// </summary>
    IEnumerator DisableNavAgent() {
        yield return new WaitForSeconds(2);
        _nav.enabled = false;
    }

    void OnControllerColliderHit(ControllerColliderHit collision) {
        
        if (collision.transform.tag == "Door") {
            var door = collision.transform.GetComponent<OpenDoor>();
            if (door.isOpenOnPrisonerCollide)
            {
                door.OpenDoorAnimation(mSoundManager);
            }
            else
                mSoundManager.PlaySound(16);
            
        }else if(collision.transform.tag == "Prisoner" || collision.transform.tag == "Enemy"){
            // The enabled check stops overlapping timers while the agent is already on.
            if(!_nav.isActiveAndEnabled) {
                _nav.enabled = true;
                StartCoroutine(DisableNavAgent());
            }
        }
        else if (collision.transform.tag == "ExtraWeapon" && !isWeaponLoaded)
        {
            mSoundManager.PlaySound(3);
            isWeaponLoaded = true;
            // The pickup's object name is its slot index: an object named "2" marks weaponUsed[2].
            // A non-numeric name makes int.Parse throw.
            currentWeapon = int.Parse(collision.gameObject.name);
            weaponUsed[currentWeapon] = true;
            collision.gameObject.SetActive(false);
            ShowNextWeapon(false);
            GameObject.FindGameObjectWithTag("HUD").GetComponent<HUD>().showWeaponSwitchButton();
        }
        else if (collision.transform.tag == "Ring" && !isCollideWithRing)
        {
            // The latch stays set until a Ground hit clears it, so ring contacts call
            // CheckLevelStatus only once per touch.
            isCollideWithRing = true;
            collision.gameObject.GetComponent<RingController>().CheckLevelStatus();
        }else if (collision.transform.tag == "Ground")
        {
            isCollideWithRing = false;
        }
    }
}
