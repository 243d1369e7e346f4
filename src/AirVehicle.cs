/*
 * Player flight control for a plane or a helicopter, built on GenericVehicle. Each physics step,
 * FixedUpdate samples ground contact. It bobs the MainBody while the vehicle is in water and
 * freezes a grounded vehicle that the player is not flying. When the player is flying it,
 * FixedUpdate turns button input into a forward speed, an upward speed, a yaw angle and a visual
 * bank angle. It then writes the rigidbody velocity and the root rotation directly from these
 * values, and steps a four-state take-off and landing cycle. The cached ground flag also decides
 * whether the pedestrian may get out.
 */
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;

namespace ZENVOVIK
{
    public class AirVehicle : GenericVehicle
    {
        public static int SELECTED_AIR_CONTROLLER = 0;

        bool action_moveForward;
        bool action_moveBackward;
        bool action_moveRight;
        bool action_moveLeft;
        bool action_moveUp;

        /// <summary>
        /// Values kept across physics steps: forwardVelocity acts along transform.forward and
        /// upwardVelocity along world up. lateralRotation is the yaw in degrees, and glideRotation
        /// is the bank shown on MainBody.
        /// </summary>
        float upwardVelocity = 0.0f;
        float forwardVelocity = 0.0f;
        float lateralRotation = 0.0f;
        float glideRotation = 0.0f;

        /// <summary>
        /// Seconds the player has been airborne without a break; it is reset to 0 on the ground or
        /// when not flying.
        /// </summary>
        float flyingCounter = 0;

        Rigidbody rigidBody = null;
        Transform MainBody = null;

        AudioSource actualAudio = null;

        cState state = cState.grounded;
        /// <summary>
        /// Distance to the vehicle's left at which the pedestrian is placed on exit.
        /// </summary>
        public float leavingOffset = 2.5f;

        /// <summary>
        /// Seconds before the engine sound is first started or stopped by FixedUpdate.
        /// </summary>
        float soundCounter = 5;
        
        /// <summary>
        /// Ground contact as sampled in the latest FixedUpdate; WeCanLeaveIt reads this cached
        /// value.
        /// </summary>
        bool isGrounded = false;

        protected override void StartExtended()
        {
            rigidBody = base.gameObject.GetComponent<Rigidbody>();
            MainBody = BasicFunctions.GetTransformInChildsByName(transform, "MainBody");

            // The initial state follows ground contact, so a vehicle placed in the air starts as
            // flying.
            if (IsGrounded())
            {
                state = cState.grounded;
            }
            else
            {
                state = cState.flying;
            }

            actualAudio = base.gameObject.GetComponent<AudioSource>();

            // The camera offsets are set here for every air vehicle; only planes also get the
            // wider field of view of 112.
            cameraPositionOffset = new Vector3(0, 0.18f, 0);
            cameraLookAtOffset = new Vector3(0, 2.43f, 0);
            cameraLookAtExtraOffset = Vector3.zero;

            if (this.controllableType == cControllableType.plane)
            {
                cameraFOV = 112;
            }

        }


        public override bool GetMainPedestrianNear()
        {
            // A nearby pedestrian counts only while the vehicle may also be left, so a flying
            // vehicle never reports the pedestrian as near.
            return (MainPedestrianNearCounter > 0) && WeCanLeaveIt();
        }

        public override Vector3 GetBasicLeavingPosition()
        {
            Vector3 leavingPosition = transform.position;
            // Example: at (0,10,0) with right = +X and leavingOffset 2.5, the result is (-2.5,
            // 9.5, 0).
            leavingPosition -= leavingOffset * transform.right + 0.5f * Vector3.up;
            return leavingPosition;
        }

        public override bool WeCanLeaveIt()
        {
            // While the main pedestrian is swimming, getting out is refused even on the ground.
            if (Pedestrian.MAIN_PEDESTRIAN)
                if (Pedestrian.MAIN_PEDESTRIAN.Swimming)
                {
                    return false;
                }
            return isGrounded;
        }

 

        void FixedUpdate()
        {
            // Nothing runs until both MainManager and the main pedestrian exist.
            if (MainManager.MAIN_MANAGER)
                if (Pedestrian.MAIN_PEDESTRIAN)
                {
                    isGrounded = IsGrounded();

                    bool isPlayer = false;

                    // Counts as the player only while the main character is this vehicle and the
                    // pedestrian is alive.
                    if ((MainManager.MAIN_MANAGER.mainCharacter.gameObject == this.gameObject)&&(Pedestrian.MAIN_PEDESTRIAN.GetAlive()))
                    {
                        isPlayer = true;
                    }

                    if (Swimming)
                    {
                        // PingPong moves between 0 and 0.11, so the body bobs between 0.23 and
                        // 0.34 units below its rest position.
                        MainBody.localPosition = (-0.23f-Mathf.PingPong(0.12f * Time.time, 0.11f))*Vector3.up;
                    }
                    else
                    {
                        MainBody.localPosition = Vector3.zero;
                    }

                    // A grounded vehicle that the player is not flying has its motion cleared
                    // every step, so it does not drift or roll.
                    if (!isPlayer)
                        if (isGrounded)
                        {
                            rigidBody.velocity = Vector3.zero;
                            rigidBody.angularVelocity = Vector3.zero;
                        }


                    if (isPlayer && !isGrounded)
                    {
                        flyingCounter += Time.deltaTime;
                    }
                    else
                    {
                        flyingCounter = 0;
                    }

                    // Audio is managed only after soundCounter reaches zero. Until then the
                    // counter counts down instead.
                    if ((actualAudio)&&(soundCounter <=0))
                    {
                        if (isPlayer)
                        {
                            if (!actualAudio.isPlaying)
                            {
                                actualAudio.Stop();
                                actualAudio.Play();
                            }
                        }
                        else
                        {
                            actualAudio.Stop();
                        }

                    }
                    else
                        soundCounter -= Time.deltaTime;

                    if (isPlayer)
                    {
                        // maxForwardVelocity is both the top forward speed (90 for a plane, 30 for
                        // a helicopter) and the divisor for a plane's lift. backDeceleration is
                        // the rate at which the back button slows the vehicle.
                        float maxForwardVelocity = 90;
                        float backDeceleration = 6;

                        if (this.controllableType == cControllableType.helicopter)
                        {
                            maxForwardVelocity = 30;
                        }

                        action_moveForward = CrossPlatformInputManager.GetButton("AirUp");
                        action_moveBackward = CrossPlatformInputManager.GetButton("AirBack");
                        action_moveRight = CrossPlatformInputManager.GetButton("AirRight");
                        action_moveLeft = CrossPlatformInputManager.GetButton("AirLeft");
                        action_moveUp = CrossPlatformInputManager.GetButton("AirUp");

                        // A helicopter always climbs at 5. A plane gets lift only above speed 10:
                        // for example, at 45 the lift is 4 × 45 / 90 = 2, and at the top speed of
                        // 90 it is 4. Below 10, upwardVelocity keeps its earlier value while the
                        // button is held.
                        if (action_moveUp)
                        {
                            if (this.controllableType == cControllableType.helicopter)
                            {
                                upwardVelocity = 5;
                            }
                            else
                            {
                                if (forwardVelocity > 10)
                                {
                                    upwardVelocity = 4 * (forwardVelocity / maxForwardVelocity);

                                }
                            }
                        }
                        else
                        {
                            // Without the up button the vehicle sinks faster each step, down to
                            // the -6 limit set below.
                            upwardVelocity -= 4 * Time.deltaTime;
                        }
                       

                        // A plane speeds up by 10 per second on the ground and 20 per second in
                        // the air. A helicopter on the ground is held at zero forward speed.
                        if (action_moveForward)
                        {
                            if (isGrounded)
                            {
                                if (this.controllableType == cControllableType.helicopter)
                                {
                                    forwardVelocity = 0;
                                }
                                else
                                    forwardVelocity += 10 * Time.deltaTime;
                            }
                            else
                                forwardVelocity += 20 * Time.deltaTime;
                        }
                        else 
                         if (action_moveBackward)
                        {
                            if (isGrounded)
                            {
                                if (this.controllableType == cControllableType.helicopter)
                                {
                                    forwardVelocity = 0;
                                }
                                else
                                    forwardVelocity -= backDeceleration * Time.deltaTime;
                            }
                            else
                                forwardVelocity -= backDeceleration * Time.deltaTime;
                        }
                        else
                        {
                            // With no forward or back input, a grounded plane coasts down by 20
                            // per second to exactly 0. In the air the speed is kept.
                            if (isGrounded)
                            {
                                if (this.controllableType == cControllableType.helicopter)
                                {
                                    forwardVelocity = 0;
                                }
                                else
                                    if (forwardVelocity > 0)
                                {
                                    forwardVelocity -= 20 * Time.deltaTime;
                                    if (forwardVelocity < 0)
                                    {
                                        forwardVelocity = 0;
                                    }
                                }
                            }
                        }
                        
                        // Yaw turns at 60 degrees per second, except for a grounded helicopter or
                        // a grounded plane slower than 10, which cannot turn.
                        float lateral_rotation_velocity = 60;
                        if ((isGrounded) && (this.controllableType == cControllableType.helicopter))
                        {
                            lateral_rotation_velocity = 0;
                        }

                        if ((isGrounded) && (this.controllableType != cControllableType.helicopter) && forwardVelocity<10)
                        {
                            lateral_rotation_velocity = 0;
                        }

                        // The bank changes at 60 degrees per second whether or not yaw is allowed.
                        // With no steering input it returns toward 0 at 40 degrees per second
                        // without passing 0.
                        if (action_moveRight)
                        {
                            glideRotation += 60 * Time.deltaTime;

                            lateralRotation += lateral_rotation_velocity * Time.deltaTime;
                        }
                        else
                            if (action_moveLeft)
                        {
                            glideRotation -= 60 * Time.deltaTime;
                            lateralRotation -= lateral_rotation_velocity * Time.deltaTime;
                        }
                        else
                        {
                            if (glideRotation > 0)
                            {
                                glideRotation -= 40 * Time.deltaTime;
                                if (glideRotation <= 0)
                                {
                                    glideRotation = 0;
                                }
                            }

                            if (glideRotation < 0)
                            {
                                glideRotation += 40 * Time.deltaTime;
                                if (glideRotation > 0)
                                {
                                    glideRotation = 0;
                                }
                            }
                        }

                        // The vertical speed is kept between -6 and 9.
                        if (upwardVelocity > 9)
                        {
                            upwardVelocity = 9;
                        }

                        if (upwardVelocity < -6)
                        {
                            upwardVelocity = -6;
                        }

                        // On the ground the bank is cleared and only the top speed is capped. In
                        // the air the speed also stays at 0 or above, and the bank stays within
                        // ±25 degrees.
                        if (isGrounded)
                        {
                            if (forwardVelocity > maxForwardVelocity)
                            {
                                forwardVelocity = maxForwardVelocity;
                            }

                            glideRotation = 0;
                        }
                        else
                        {
                            if (forwardVelocity > maxForwardVelocity)
                            {
                                forwardVelocity = maxForwardVelocity;
                            }

                            if (forwardVelocity < 0)
                            {
                                forwardVelocity = 0;
                            }

                            if (glideRotation > 25)
                            {
                                glideRotation = 25;
                            }
                            if (glideRotation <= -25)
                            {
                                glideRotation = -25;
                            }
                        }


                        // The wrap snaps to the boundary instead of subtracting 360, so a yaw of
                        // 361 becomes 0 and a yaw of -1 becomes 360.
                        if (lateralRotation > 360)
                        {
                            lateralRotation = 0;
                        }
                        else
                            if (lateralRotation < 0)
                        {
                            lateralRotation = 360;
                        }

                        // The velocity is rebuilt entirely from the two speeds each step, so
                        // velocity left over from physics does not carry into the next step.
                        rigidBody.velocity = forwardVelocity * transform.forward + upwardVelocity * Vector3.up;
                        // The root rotation is rebuilt from yaw alone, so any pitch or roll that
                        // physics adds to the root is discarded.
                        this.transform.localRotation = Quaternion.identity;
                        this.transform.Rotate(new Vector3(0, lateralRotation, 0), Space.World);

                        // The bank is applied only to the visual MainBody, not to the rigidbody's
                        // transform.
                        MainBody.localRotation = Quaternion.identity;
                        MainBody.Rotate(new Vector3(0,0,-glideRotation), Space.Self);

                        // The cycle runs grounded → goToFly on leaving the ground → flying on the
                        // next step → landing on touching down → grounded on the next step.
                        // goToFly and landing each last exactly one step.
                        switch (state)
                        {
                            case cState.landing:
                                state = cState.grounded;
                                break;

                            case cState.grounded:
                                if (!IsGrounded())
                                {
                                    state = cState.goToFly;
                                }
                                break;

                            case cState.goToFly:
                                state = cState.flying;
                                break;

                            case cState.flying:
                                if (IsGrounded())
                                {
                                    state = cState.landing;
                                }
                                break;
                        }
                    }
                }

        }

        /// <summary>
        /// The phases of take-off and landing that FixedUpdate steps through while the player
        /// flies.
        /// </summary>
        private enum cState
        {
            landing,
            grounded,
            goToFly,
            flying
        }
    }
}
