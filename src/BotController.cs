/*
 * Drives a networked AI character. On the master client, each frame it picks the nearest hostile
 * target and chooses between chasing it, grabbing health or weapon pickups, or wandering, then
 * steers a NavMeshAgent and the animator to match. A raycast each frame feeds the CanSeeTarget
 * counter, which gates aiming and also gates the UpdateWeapon coroutine that pulls the trigger in
 * timed bursts. Update, the coroutine and LateUpdate share state through fields: Update writes
 * m_nextCrosshairPosition and reads m_lastPosition, then LateUpdate publishes the crosshair and
 * records m_lastPosition for the next frame. OnSpawned must run before Update does any AI work.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;

public class BotController : Character
{
    [HeaderAttribute("Setup")]
    public NavMeshAgent myNavAgent;

    public float DetectionRange;

    /// <summary>
    /// Visibility counter. It rises by one per second of clear sight while in range, capped at 1
    /// plus the avatar's aggro duration, and above 1 the bot publishes its crosshair target and may
    /// fire. It falls by one per second while the ray hits something outside the Player and AI
    /// layers, and below 0 it makes Update retarget. Example: with aggro duration 2 the cap is 3,
    /// so after losing sight it takes just over 3 seconds to go negative.
    /// </summary>
    public float CanSeeTarget; // Higher than 0,

    public Damageable CurrentTarget;

    public BotState CurrentState;

    public RaycastHit SightHit; //the raycast that the bots perform to detect the player

    public float DistanceToTarget; // distance between this AI and CurrentTarget.

    float m_CleanupTime = 1; // after this character is marked for death, start destroy after 1 seconds.

    float m_minAttackRange = 3;

    Vector3 m_targetPosition; // the NAV position where the AI is trying to get to.

    float m_pointChangeThreshold; // once this float is above Time.time, then change the nav destination
    float m_weaponChangeThreshold;

    bool m_isStrafing; // whether the AI is in strafe mode

    Vector3 m_lastPosition;

    NavMeshAgent m_navAgent; // AI controller used for pathfinding

    BotItemOfInterest m_currentIOI; // stores information about the current item it is going for.

    GameObject m_targetItem;

    float m_interactionCheckThreshold; //determines when should the bot check for interactable objects around the map
    float m_toTargetMoveThreshold; // determines how often should the AI update their enemy movement (e.g. move in close, strafe, etc)

    Vector3 m_vectorToTarget;

    float m_attackDuration;

    float m_wanderUpdateTime;

    float m_moveSpeedMultiplier;

    Vector3 m_destinationRelativePosition;

    CharacterAvatar m_characterAvatar;

    Vector3 m_nextCrosshairPosition;

    /// <summary>
    /// Guards the one-time setup in OnSpawned; until it is set, Update does nothing beyond
    /// base.Update.
    /// </summary>
    private bool m_isInitialized = false;

    private void Start()
    {
        base.Start();
    }

    /// <summary>
    /// Runs on every spawn, but the guarded block runs once, so repeat spawns don't add the bot to
    /// the shared lists again. The agent stays disabled during setup and is enabled only after the
    /// firing coroutine has started.
    /// </summary>
    public override void OnSpawned()
    {
        base.OnSpawned();

        // For initialization tasks that should only run once after the object is first instantiated
        if (!m_isInitialized)
        {
            IsBot = true;

            m_transform = gameObject.transform;
            m_navAgent = GetComponent<NavMeshAgent>();
            m_navAgent.enabled = false;

            // Only non-enemy bots join AllPlayers, which is the list GetNewTarget scans, so
            // enemy-team bots are never picked as targets from that list.
            if (MyTeam != Team.Enemies)
            {
                GameManager.instance.AllPlayers.Add(this);
            }

            BotsManager.instance.AllBOTS.Add(this);

            m_characterAvatar = mAvatar;

            mNickname = m_characterAvatar.CharacterName;

            DetectionRange = m_characterAvatar.DetectionRange;

            if (m_characterAvatar.RandomlyMirror)
            {
                // Each instance has an even chance of using the mirrored animation set.
                MyAnimator.SetBool("Mirrored", Random.Range(0, 2) == 0);
            }

            m_isInitialized = true;
        }

        StartCoroutine("UpdateWeapon");

        m_navAgent.enabled = true;
    }

    /// <summary>
    /// Undoes the list registrations made in OnSpawned so the managers keep no stale references.
    /// </summary>
    private void OnDestroy()
    {
        BotsManager.instance.AllBOTS.Remove(this);

        if (MyTeam != Team.Enemies)
        {
            GameManager.instance.AllPlayers.Remove(this);
        }
    }

    private void Update()
    {
        // Captured before base.Update runs; it is compared with MyHp near the end of this method
        // to detect damage taken this frame.
        float lastHp = m_lastHp; // base.Update sets m_lastHp to MyHp
        base.Update();

        if (!m_isInitialized)
        {
            return;
        }

        // Copied on every client so velocity stays current even where the AI logic below is
        // skipped.
        MyVelocity = m_navAgent.velocity;

        // Only the master client runs the AI, and dead bots stop here too.
        if ((MyHp <= 0) || (!PhotonNetwork.isMasterClient))
        {
            return;
        }

        // For debugging when freeze-bots button is checked. The bot's destination will be set to its current position, effectively stopping their movement.
        if (DEBUG.instance.FreezeBots)
        {
            SetDestination(MyTransform.position);

            return;
        }

        // Retargets when there is no live target or sight has gone negative; otherwise each frame
        // still has a 15% chance to re-pick, so a nearer enemy soon takes over.
        if ((CurrentTarget == null) || ((CurrentTarget != null) && CurrentTarget.MyHp <= 0) || (CanSeeTarget < 0) || Random.Range(0, 100) < 15)
        {
            GetNewTarget();
        }

        UpdateObjective();

        // Default the crosshair position to the current forward direction of the character's bullet origin
        m_nextCrosshairPosition = BulletOrigin.position + BulletOrigin.forward * 999999f;

        if (CurrentTarget != null)
        {
            DistanceToTarget = TOOLS.DistanceSqrMagnitude(m_transform.position, CurrentTarget.MyTransform.position);
        }
        else if (Time.time > m_wanderUpdateTime)
        {
            // Wandering happens only without a target, and the next wander point is rolled after a
            // random delay drawn from WanderUpdateRate.
            WanderAbout();

            m_wanderUpdateTime = Time.time + Random.Range(m_characterAvatar.WanderUpdateRate.x, m_characterAvatar.WanderUpdateRate.y); 
        }

        // Below half health the bot retreats; otherwise it hunts if the current weapon has ammo
        // and prepares if not. UpdateObjective already ran this frame, so the new state steers
        // movement from the next frame on.
        if (MyHp < MaxHP / 2)
        {
            CurrentState = BotState.Retreating;
        }
        else 
        {
            if (GetCurrentWeapon().HasSufficientAmmo())
            {
                CurrentState = BotState.Hunting;
            }
            else
            {
                CurrentState = BotState.Preparing;
            }
        }

        if (CanSeeTarget > 0)
        {
            // Engages when the target is within weapon range or EngageRange: it aims at the
            // target's bullet origin, strafes and runs at full speed.
            if ((DistanceToTarget <= GetCurrentWeapon().MaxEffectiveRange) || (DistanceToTarget < m_characterAvatar.EngageRange))
            {
                m_nextCrosshairPosition = CurrentTarget.BulletOrigin.position;

                m_isStrafing = true;
                m_moveSpeedMultiplier = 1;
                m_navAgent.speed = m_characterAvatar.RunSpeed;
            }
            else
            {
                m_isStrafing = false;

                if (m_characterAvatar.AllowWandering)
                {
                    // The multiplier is the walk-to-run ratio and also scales the agent speed;
                    // e.g. WalkSpeed 2 and RunSpeed 4 give multiplier 0.5 and agent speed 1.
                    m_moveSpeedMultiplier = WalkSpeed / m_characterAvatar.RunSpeed;
                    m_navAgent.speed = WalkSpeed * m_moveSpeedMultiplier;
                }
                else
                {
                    m_moveSpeedMultiplier = 1;
                    m_navAgent.speed = m_characterAvatar.RunSpeed;
                }
            }

        }
        else
        {
            // Out of sight, the bot uses the same walk-or-run choice as above, and strafing stops.
            if (m_characterAvatar.AllowWandering)
            {
                m_moveSpeedMultiplier = WalkSpeed / m_characterAvatar.RunSpeed;
                m_navAgent.speed = WalkSpeed * m_moveSpeedMultiplier;
            }
            else
            {
                m_moveSpeedMultiplier = 1;
                m_navAgent.speed = m_characterAvatar.RunSpeed;
            }

            m_isStrafing = false;
        }

        if ((CurrentTarget != null) && m_isStrafing)
        {
            // get a smooth incremental relative movement via interpolation
            m_destinationRelativePosition = Vector3.MoveTowards(m_destinationRelativePosition, m_transform.InverseTransformPoint(m_lastPosition).normalized, Time.deltaTime * 4);
            // Scaling here feeds into the next frame's MoveTowards step; at multiplier 1 it
            // changes nothing.
            m_destinationRelativePosition *= m_moveSpeedMultiplier;
            // The blend values are negated because the vector points from the current position
            // back to last frame's position, which is opposite to the motion.
            MyAnimator.SetFloat("Horizontal", -m_destinationRelativePosition.x);
            MyAnimator.SetFloat("Vertical", -m_destinationRelativePosition.z);

            // Stop the agent from rotating the bot as they strafe
            m_navAgent.updateRotation = false;

            // Make bot ALWAYS face the target while strafing
            m_vectorToTarget = CurrentTarget.MyTransform.position - m_transform.position;
            m_vectorToTarget.y = 0;
            // Slerp at rate 10 turns the bot toward the target over a few frames instead of
            // snapping, and the zeroed y keeps the turn to yaw only.
            m_transform.rotation = Quaternion.Slerp(m_transform.rotation, Quaternion.LookRotation(m_vectorToTarget), Time.deltaTime * 10);
        }
        else
        {
            m_navAgent.updateRotation = true;
            MyAnimator.SetFloat("Horizontal", 0);
            // Outside strafing the agent turns the bot along its path, so only the forward blend
            // is used: the multiplier when the bot moved since last frame, and 0 when it stood
            // still, since a zero vector normalises to zero.
            MyAnimator.SetFloat("Vertical", Mathf.Abs((m_transform.position - m_lastPosition).normalized.magnitude) * m_moveSpeedMultiplier);
        }

        if (m_currentIOI != null)
        {
            // Drops the pickup target once it is no longer active.
            if (!m_currentIOI.Active)
            {
                m_currentIOI = null;
            }
        }

        if (Time.time > m_weaponChangeThreshold)
        {
            // Weapon choice is re-evaluated at most once every 5 seconds.
            m_weaponChangeThreshold = Time.time + 5;

            GetHighestPriorityWeapon();
        }

        // On damage this frame, the bot switches to its attacker under the retarget conditions:
        // lost sight, a dead target or a 15% roll.
        if (lastHp > MyHp)
        {
            if (MyLastAttacker != null)
            {
                if ((CanSeeTarget < 0) || ((CurrentTarget != null) && (CurrentTarget.MyHp <= 0)) || (Random.Range(0, 100) < 15))
                {
                    CurrentTarget = MyLastAttacker;
                }
            }
        }

        if (CurrentTarget)
        {
            // The ray runs from this bot's bullet origin toward the target's, with no length limit
            // and all layers (mask -1). With no target, SightHit keeps its previous value.
            Physics.Raycast(BulletOrigin.position, CurrentTarget.BulletOrigin.position - BulletOrigin.position, out SightHit, Mathf.Infinity, -1);
        }

        if ((CurrentTarget) && (SightHit.collider != null) && (SightHit.collider.transform.parent != null))
        {
            GameObject go = SightHit.collider.transform.parent.gameObject;

            // The hit collider's parent decides visibility: any object on the Player or AI layer
            // counts as seen, even if it isn't CurrentTarget itself.
            if ((LayerMask.LayerToName(go.layer) == "Player") || (LayerMask.LayerToName(go.layer) == "AI"))
            {
                // Clears a negative lost-sight value before counting up again.
                if (CanSeeTarget < 0)
                {
                    CanSeeTarget = 0;
                }

                if (DistanceToTarget < GetCurrentWeapon().MaxEffectiveRange || DistanceToTarget < m_characterAvatar.EngageRange)
                {
                    CanSeeTarget = Mathf.MoveTowards(CanSeeTarget, 1 + m_characterAvatar.m_AggroDuration, Time.deltaTime);
                }
            }
            else
            {
                CanSeeTarget -= Time.deltaTime;
            }
        }
        else
        {
            // With no target, or a hit without a parent, the counter resets to neutral rather than
            // negative, so this alone doesn't trigger retargeting.
            CanSeeTarget = 0;
        }

        if (CurrentTarget && (CanSeeTarget > 1))
        {
            // Publishes the target's network view ID only once the counter exceeds 1, i.e. after
            // more than a second of sight.
            MyCrosshairTargetID = CurrentTarget.photonView.viewID;
        }
        else
        {
            MyCrosshairTargetID = -1;
        }
    }

    /// <summary>
    /// Order matters here. The crosshair is written before base.LateUpdate so it uses this frame's
    /// aim, and m_lastPosition is recorded afterwards so the next Update measures a full frame of
    /// movement; only the owning client does either.
    /// </summary>
    private void LateUpdate()
    {
        if(photonView.isMine)
        {
            CrosshairPosition = m_nextCrosshairPosition;
        }

        base.LateUpdate();

        if(photonView.isMine)
        {
            m_lastPosition = m_transform.position;
        }
    }

    /// <summary>
    /// The fire loop runs until HP reaches 0, and OnSpawned starts it again. Each burst sets
    /// m_InputTrigger every frame for a random AttackDurationRange time and breaks early on death,
    /// lost sight or no target, then releases the trigger and waits a random AttackDelayRange.
    /// Example: duration (1,2) and delay (0.5,1) give 1 to 2 second bursts with half-second to
    /// one-second pauses.
    /// </summary>
    IEnumerator UpdateWeapon()
    {
        while (MyHp > 0)
        {
            if (PhotonNetwork.isMasterClient)
            {
                // While bots are frozen, the loop waits here without firing.
                while (DEBUG.instance.FreezeBots)
                {
                    yield return null;
                }

                if ((CanSeeTarget > 1) && (DistanceToTarget <= GetCurrentWeapon().MaxEffectiveRange)) // Only fire when you see the player
                {
                    m_attackDuration = Time.time + Random.Range(m_characterAvatar.AttackDurationRange.x, m_characterAvatar.AttackDurationRange.y);

                    if (m_characterAvatar.StationaryWhenAttacking)
                    {
                        // The agent is stopped for the burst and resumed after it, including when
                        // the burst breaks early.
                        m_navAgent.isStopped = true;
                    }

                    while (Time.time < m_attackDuration)
                    {
                        if ((MyHp <= 0) || (CanSeeTarget <= 0) || (CurrentTarget == null))
                        {
                            break;
                        }

                        m_InputTrigger = true;

                        yield return null;
                    }

                    m_attackDuration = 0;
                    m_InputTrigger = false;

                    if (m_characterAvatar.StationaryWhenAttacking)
                    {
                        m_navAgent.isStopped = false;
                    }

                    yield return new WaitForSeconds(Random.Range(m_characterAvatar.AttackDelayRange.x, m_characterAvatar.AttackDelayRange.y));
                }
            }

            yield return null;
        }
    }

    /// <summary>
    /// Chooses this frame's movement goal. ForceHunt bots only chase. Otherwise retreating bots
    /// head for the nearest health pickup and fall back to a weapon, while preparing or blind bots
    /// prefer weapons and fall back to health. Only a bot that can see its target closes in, and
    /// each Grab_Objective call sets the destination itself when it finds an item.
    /// </summary>
    private void UpdateObjective()
    {
        if(m_characterAvatar.ForceHunt)
        {
            if (CurrentTarget)
            {
                GotoBestOffensivePos();
            }

            return;
        }

        if (CurrentState == BotState.Retreating)
        {
            m_currentIOI = Grab_Objective(pickupType.Health);

            if (m_currentIOI == null)
            {
                m_currentIOI = Grab_Objective(pickupType.Weapon);
            }
        }
        else if ((CurrentState == BotState.Preparing) || (CanSeeTarget <= 0))
        {
            m_currentIOI = Grab_Objective(pickupType.Weapon);

            if (m_currentIOI == null)
            {
                m_currentIOI = Grab_Objective(pickupType.Health);
            }
        }
        else if (CurrentTarget)
        {
            GotoBestOffensivePos();
        }
    }

    /// <summary>
    /// Picks the nearest living player within DetectionRange, skipping itself and, in team play,
    /// its teammates, and leaves CurrentTarget null if none qualifies. Example: with DetectionRange
    /// 30 and enemies at 20 and 25, it picks the one at 20.
    /// </summary>
    private void GetNewTarget()
    {
        Damageable lastTarget = CurrentTarget;

        CurrentTarget = null;

        float closestDistance = 9999;

        for (int i = 0; i < GameManager.instance.AllPlayers.Count; i++)
        {
            if ((GameManager.instance.AllPlayers[i].MyTransform == m_transform) || (GameManager.instance.AllPlayers[i].MyHp <= 0) || (GAME.instance.CurrentMode.TeamPlay && GameManager.instance.AllPlayers[i].MyTeam == this.MyTeam))
            {
                continue;
            }

            float dist = Vector3.Distance(GameManager.instance.AllPlayers[i].MyTransform.position, m_transform.position);

            if ((dist < DetectionRange) && (dist < closestDistance))
            {
                CurrentTarget = GameManager.instance.AllPlayers[i];
                closestDistance = dist;
            }
        }

        GotoBestOffensivePos();

        // Keeping the same target keeps its sight counter; only a change resets it.
        if (CurrentTarget != lastTarget)
        {
            CanSeeTarget = 0;
        }
    }

    /// <summary>
    /// Moves toward a point near the target. The point is re-rolled only when the
    /// StrafingUpdateRate timer expires, and between rolls the same point is sent again on each
    /// call.
    /// </summary>
    private void GotoBestOffensivePos()
    {
        if (!CurrentTarget)
        {
            return;
        }

        if (Time.time > m_toTargetMoveThreshold)
        {
            // The offsets lie in the target's local frame, so with MinEffectiveRange 5 the point
            // falls anywhere in a 10 by 10 square centred on the target that turns with it.
            float maxRange = GetCurrentWeapon().MinEffectiveRange;

            // Pick a random point around the target within the weapon's minimum effective range. NOTE: This does NOT guarantee that they will hit the target directly
            m_targetPosition = CurrentTarget.MyTransform.TransformPoint(new Vector3(Random.Range(-maxRange, maxRange), 0, Random.Range(-maxRange, maxRange)));

            m_toTargetMoveThreshold = Time.time + Random.Range(m_characterAvatar.StrafingUpdateRate.x, m_characterAvatar.StrafingUpdateRate.y);
        }

        SetDestination(m_targetPosition);
    }

    /// <summary>
    /// Scans every BotItemOfInterest in the scene on each call and takes the nearest active one of
    /// the given type by squared distance. If none is found it returns null and leaves the
    /// destination unchanged.
    /// </summary>
    private BotItemOfInterest Grab_Objective(pickupType Type)
    {
        float closestDistance = Mathf.Infinity;

        BotItemOfInterest returnRef = null;

        foreach (BotItemOfInterest item in FindObjectsOfType(typeof(BotItemOfInterest)))
        {
            float dist = TOOLS.DistanceSqrMagnitude(m_transform.position, item.transform.position);
            if (item.Active && item.Class == Type && dist < closestDistance)
            {
                returnRef = item;
                closestDistance = dist;
            }
        }

        if (returnRef != null)
        {
            SetDestination(returnRef.transform.position);
        }

        return returnRef;
    }

    /// <summary>
    /// Of the weapons with ammo, takes the one with the best ShopItem.Priority (lowest number).
    /// </summary>
    private void GetHighestPriorityWeapon()
    {
        int best = -1;

        for (int i = 0; i < MyWeapons.Count; i++)
        {
            ShopItem item = MyWeapons[i].GetComponent<ShopItem>();
            // The strict less-than keeps the earlier weapon on ties; weapons without a ShopItem
            // are skipped, and if no weapon qualifies the current one stays.
            if (item && MyWeapons[i].HasSufficientAmmo() && (best < 0 || item.Priority < MyWeapons[best].GetComponent<ShopItem>().Priority))
            {
                best = i;
            }
        }

        if (best >= 0)
        {
            SetCurrentWeapon(best);
        }
    }

    /// <summary>
    /// Stops pathfinding. In Survival and Solo modes, enemy bots are reported to SurvivalManager
    /// and the owning client removes them over the network after m_CleanupTime.
    /// </summary>
    public override void OnDeath()
    {
        base.OnDeath();

        m_navAgent.enabled = false;

        if ((GAME.instance.CurrentMode.Type == GameType.Survival) || (GAME.instance.CurrentMode.Type == GameType.Solo))
        {
            if (MyTeam == Team.Enemies)
            {
                SurvivalManager.instance.OnEnemyDied(this);

                if (photonView.isMine)
                {
                    // Invoking by name calls this class's private Destroy, which removes the
                    // object through Photon rather than locally.
                    Invoke("Destroy", m_CleanupTime);
                }
            }
        }
    }

    private void Destroy()
    {
        PhotonNetwork.Destroy(photonView);
    }

    /// <summary>
    /// Snaps the requested point to the nearest NavMesh position within 2 units on the avatar's
    /// walkable areas; if none exists, the agent keeps its old destination.
    /// </summary>
    void SetDestination(Vector3 pos)
    {
        if (NavMesh.SamplePosition(pos, out NavMeshHit hit, 2.0f, m_characterAvatar.WalkableLayers))
        {
            m_navAgent.SetDestination(hit.position);
        }
    }

    void WanderAbout()
    {
        Vector3 randomDirection = m_transform.position + Random.insideUnitSphere * m_characterAvatar.WanderRange;

        randomDirection.y = m_transform.position.y;

        // The wander point comes from TOOLS.RandomNavSphere, centred 25 units above the bot with
        // radius 50.
        SetDestination(TOOLS.RandomNavSphere(m_transform.position + new Vector3(0, 25, 0), 50, m_characterAvatar.WalkableLayers));
    }

    /// <summary>
    /// Halts movement, zeroes the blend values and stops all coroutines, which also ends the firing
    /// loop.
    /// </summary>
    void OnMatchEnd()
    {
        m_navAgent.Stop();
        MyAnimator.SetFloat("Horizontal", 0);
        MyAnimator.SetFloat("Vertical", 0);

        StopAllCoroutines();
    }
}
