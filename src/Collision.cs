/*
 * Sits on each projectile and settles what happens when the projectile touches a shield segment or
 * the hidden centre collider. The outcome depends on the projectile's tag: good, bad or one of
 * several power-ups. Every trigger contact passes through all three handlers in turn. Each handler
 * matches only its own tags, updates the projectile lists in ProjectileManager, the shield states,
 * the combo and the lives, plays a sound and destroys the projectile. Awake finds every manager by
 * scene object name, so those objects must exist before any projectile spawns.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Collision : MonoBehaviour
{
    private ShieldController shieldController;
    private StateManager stateManager;
    private ProjectileManager projectileManager;
    private ComboManager comboManager;
    private CharacterAnimations characterAnimations;
    private ScreenShake screenShake;
    private AudioStorage audioStorage;
    private AudioSource audioSource;
    private BoxCollider2D UIcollider;
    private GameObject shieldToDestroy;
    private LifeCounter lifeCounter;
    private ProjectileAnimations projectileAnimations;
    private float tempSpeed;
    public ActivateAnim innerShieldIndicator;

    void Awake()
    {
        //Get the components for the managers this projectile interacts with
        shieldController = GameObject.Find("ShieldManager").GetComponent<ShieldController>();
        stateManager = GameObject.Find("GameStateManager").GetComponent<StateManager>();
        audioStorage = GameObject.Find("AudioCollisions").GetComponent<AudioStorage>();
        audioSource = GameObject.Find("AudioCollisions").GetComponent<AudioSource>();
        projectileManager = GameObject.Find("SpawnManager").GetComponent<ProjectileManager>();
        UIcollider = GameObject.Find("UIBar").GetComponent<BoxCollider2D>();
        comboManager = GameObject.Find("GameStateManager").GetComponent<ComboManager>();
        characterAnimations = GameObject.Find("Character").GetComponent<CharacterAnimations>();
        screenShake = GameObject.Find("JuiceManager").GetComponent<ScreenShake>();
        lifeCounter = GameObject.Find("GameStateManager").GetComponent<LifeCounter>();
        innerShieldIndicator = GameObject.Find("JuiceManager").GetComponent<ActivateAnim>();
        projectileAnimations = GameObject.Find("ProjectileAnimManager").GetComponent<ProjectileAnimations>();

        // Runs once per spawned projectile. If the player holds a shield from the combo but has
        // fewer than one life, the count is raised to 1.
        if (comboManager.hasShield == true && lifeCounter.Lives < 1)
        {
            lifeCounter.Lives = 1;
        }


        //ignore collsions on the top center UI collider
        Physics2D.IgnoreCollision(GetComponent<Collider2D>(), UIcollider);

    }

    //when the lasers collide with any colliders, do the following
    private void OnTriggerEnter2D(Collider2D other)
    {
        // The order has no effect on the result, because each handler tests a different projectile
        // tag. A projectile destroyed in one handler is still tested by the later ones, but their
        // tag checks fail.
        GoodProjectileCollision(other);

        BadProjectileCollision(other);

        PowerupProjectileCollision(other);


    }

    //if lasers collide with the shield or the hidden inner shield collider, will make the hit count towards the specific powerup (Colliders and tags set in Unity)
    private void PowerupProjectileCollision(Collider2D collider)
    {
        // With && binding tighter than ||, this reads as "the collider is a Shield and the
        // projectile is one of the three power-up tags".
        if (collider.tag == "Shield" && (gameObject.tag == "TestExtraLife") ||
            (gameObject.tag == "TestClearScreen") && collider.tag == "Shield" ||
                (gameObject.tag == "TestFreezeProjectiles") && collider.tag == "Shield")
        {
            // The entry is removed before the shield check, so a power-up that meets a
            // switched-off shield leaves the list and keeps flying toward the centre.
            projectileManager.PowerupProjectileNum.Remove(gameObject);

            if (shieldController.CheckOn(collider.gameObject))
            {
                audioSource.PlayOneShot(audioStorage.GoodOnShieldSound2);
                Destroy(gameObject);
                Debug.Log("Powerup hit shield.");
                return;
            }
        }

        //****ADD LIFE POWERUP
        if (collider.tag == "HiddenShieldCollider" && (gameObject.tag == "TestExtraLife"))
        {
            // Adds exactly the gap to a full meter. With chargeNum 6 and comboNumber 2, it adds 4,
            // which makes the combo full.
            comboManager.AddCombo((int) comboManager.chargeNum - comboManager.comboNumber);
            GameObject.Find("GameStateManager").GetComponent<ComboManager>().hasShield = true;
            innerShieldIndicator.TurnOnAnim();
            characterAnimations.PlayGetShieldAnimation();
            audioSource.PlayOneShot(audioStorage.goodOnCenter);
            projectileManager.PowerupProjectileNum.Remove(gameObject);
            Destroy(gameObject);

            Debug.Log("Life Gained. Number of lives:" + lifeCounter.Lives);
        }

        //****FREEZE PROJECTILES POWERUP
        if (collider.tag == "HiddenShieldCollider" && (gameObject.tag == "TestFreezeProjectiles"))
        {
            projectileAnimations.FreezeActive.SetActive(true);
            projectileAnimations.FreezeActive.GetComponent<ParticleSystem>().Play();
            // This halves the shared speed. speedUp divides by 0.5 three seconds later, so 10
            // becomes 5 and then 10 again.
            projectileManager.Speed *= 0.5f;
            // Invoke looks up methods by their string names. Renaming TurnOffFreeze or speedUp
            // would stop these calls without a compile error.
            Invoke("TurnOffFreeze", 3);
            Invoke("speedUp", 3);
            characterAnimations.PlayGetShieldAnimation();
            audioSource.PlayOneShot(audioStorage.goodOnCenter);
            projectileManager.PowerupProjectileNum.Remove(gameObject);
            // Hides the projectile at once. The delayed Destroy keeps this component alive until
            // the scheduled calls have run.
            gameObject.SetActive(false);
            // Destroyed after TurnOffFreeze and speedUp have run
            Destroy(gameObject, 4f);
        }

        //****CLEAR SCREEN OF BAD PROJECTILES POWERUP
        if (collider.tag == "HiddenShieldCollider" && (gameObject.tag == "TestClearScreen"))
        {
            Debug.Log("Top of ScreenClear");
            projectileAnimations.ScreenClearActive.SetActive(true);
            // Runs on the effect's manager: this projectile is destroyed below
            projectileAnimations.StartCoroutine(TurnOffScreenClear());
            Debug.Log("WAITING");

            // Destroys every object in the bad-projectile collection that this handler reads.
            foreach (GameObject badProjectile in projectileManager.badProjectileNum)
            {
                Destroy(badProjectile);
            }
            characterAnimations.PlayGetShieldAnimation();
            // Unity carries out Destroy at the end of the frame, so the sound and list removal
            // below still run on this object.
            Destroy(gameObject);
            audioSource.PlayOneShot(audioStorage.goodOnCenter);
            projectileManager.PowerupProjectileNum.Remove(gameObject);
            Debug.Log("Cleared bad projectiles");
        }

        //****Coin POWERUP
        if (collider.tag == "HiddenShieldCollider" && (gameObject.tag == "TestCoinPower"))
        {
            // Only increments the coin count on StateManager. It changes no lives or combo.
            stateManager.grabCoin++;
            characterAnimations.PlayGetShieldAnimation();
            audioSource.PlayOneShot(audioStorage.goodOnCenter);
            projectileManager.PowerupProjectileNum.Remove(gameObject);
            Destroy(gameObject);
            Debug.Log("Got a coin");
        }
    }

    //All the outcomes for how gameObject lasers react with colliders in the GOOD inner or outer shield
    private void GoodProjectileCollision(Collider2D collider)
    {
        if (collider.tag == "Shield" && gameObject.tag == "ProjectileGood")
        {
            // Removed whether or not the shield is on. The destroy calls below happen only inside
            // the CheckOn branch.
            projectileManager.GoodProjectileNum.Remove(gameObject);
            if (shieldController.CheckOn(collider.gameObject))
            {
                // A good hit on the outer shield resets an unfilled combo. A full combo
                // (comboNumber equal to chargeNum) is kept.
                if (comboManager.comboNumber < comboManager.chargeNum)
                {
                    comboManager.ClearCombo();
                }
                // A broken segment is destroyed, and an intact one is broken first, so each
                // segment takes two good hits.
                if (shieldController.CheckBroken(collider.gameObject))
                {
                    shieldController.DestroyShield(collider.gameObject);
                    Destroy(gameObject);
                    audioSource.PlayOneShot(audioStorage.GoodOnShieldSound2);
                }
                else
                {
                    shieldController.BreakShield(collider.gameObject);
                    Destroy(gameObject);
                    audioSource.PlayOneShot(audioStorage.GoodOnShieldSound);
                }
            }
        }

        if (collider.tag == "HiddenShieldCollider" && gameObject.tag == "ProjectileGood")
        {
            audioSource.PlayOneShot(audioStorage.GoodOnCenterSound);
            projectileManager.GoodProjectileNum.Remove(gameObject);
            characterAnimations.PlayGetShieldAnimation();
            // The hidden collider is a child of its shield segment, so the parent object is the
            // segment that is switched on and rebuilt.
            shieldController.TurnOnShield(collider.transform.parent.gameObject);
            shieldController.BuildShield(collider.transform.parent.gameObject);
            Destroy(gameObject);

            // PlayerPrefs.GetFloat returns 0 for a missing key, so this branch runs unless a
            // negative value was stored.
            if (PlayerPrefs.GetFloat("shopUpgradeShields") >= 0)
            {
                comboManager.AddCombo(1);
                // isComboFull tests equality, so lives are granted only on the hit that brings
                // comboNumber exactly to chargeNum. With chargeNum 6, that is the sixth hit after
                // a reset.
                if (comboManager.isComboFull() == true)
                {
                    innerShieldIndicator.TurnOnAnim();
                    // The stored upgrade is truncated to an int. A stored 0 fills the combo but
                    // adds no lives.
                    lifeCounter.Lives += (int) PlayerPrefs.GetFloat("shopUpgradeShields");
                    Debug.Log("Shield gained. Lives: " + lifeCounter.Lives);
                }

            }
        }


    }

    //All the outcomes for how gameObject lasers react with colliders in the BAD inner or outer shield
    private void BadProjectileCollision(Collider2D collider)
    {
        if (collider.tag == "Shield" && gameObject.tag == "ProjectileBad")
        {
            projectileManager.BadProjectileNum.Remove(gameObject);
            // When the segment is off, the projectile is not destroyed here and can travel on to
            // the centre collider.
            if (shieldController.CheckOn(collider.gameObject))
            {
                audioSource.PlayOneShot(audioStorage.BadOnShieldSound);
                screenShake.StartShake();
                if (shieldController.CheckBroken(collider.gameObject))
                {
                    shieldController.PulseBreakShield(collider.gameObject);

                }
                else
                {
                    shieldController.PulseFullShield(collider.gameObject);
                }
                Destroy(gameObject);
            }
        }

        if (collider.tag == "HiddenShieldCollider" && gameObject.tag == "ProjectileBad")
        {
            // Losing a life drops any shield status. Going from 1 to 0 clears the combo and the
            // indicator, and going from 0 to -1 also sets LEVEL_LOST.
            lifeCounter.Lives -= 1;

            comboManager.hasShield = false;
            Debug.Log("Damage sustained. Lives: " + lifeCounter.Lives);
            audioSource.PlayOneShot(audioStorage.GameOverSound);

            if (lifeCounter.Lives < 0)
            {
                Debug.Log("Game Over in Collision.cs");
                stateManager.CurrentState = StateManager.GameState.LEVEL_LOST;
            }

            if (lifeCounter.Lives < 1)
            {
                comboManager.ClearCombo();
                innerShieldIndicator.TurnOffAnim();
            }
                

            projectileManager.BadProjectileNum.Remove(gameObject);
                Destroy(gameObject);
            
        }
    }

    public void DisableShield()
    {
        // Passes this projectile's own GameObject, not a shield segment, to TurnOffShield.
        shieldController.TurnOffShield(gameObject);
    }

    private void slowDown()
    {
        projectileManager.Speed /= 0.5f;
        Debug.Log("Should be slowing down");


    }
    private void speedUp()
    {
        // Dividing by 0.5 doubles the speed, which undoes the halving in the freeze power-up.
        projectileManager.Speed /= 0.5f;
        Debug.Log("Should be speeding up");
    }

    IEnumerator waitforTime(float time)
    {
        yield return new WaitForSeconds(time);
        Debug.Log("waited for 3 seconds");
    }


    private void TurnOffFreeze()
    {
        // Pauses the particles before hiding the object. ProjectileAnimations shares this object
        // with every projectile.
        projectileAnimations.FreezeActive.GetComponent<ParticleSystem>().Pause();
        projectileAnimations.FreezeActive.SetActive(false);

    }

    IEnumerator TurnOffScreenClear()
    {
        Debug.Log("This functions been called");
        // This coroutine runs on ProjectileAnimations, so the half-second wait still finishes
        // after this projectile is destroyed.
        yield return new WaitForSeconds(0.5f);
        projectileAnimations.ScreenClearActive.SetActive(false);
    }


}
