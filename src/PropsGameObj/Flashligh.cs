/*
 * Drives a pickable flashlight whose battery runs down over time and is recharged by shaking the
 * device. Start records the light's intensity and fills m_time. Once the flashlight is picked and
 * not switched off, Update runs LightCtl each frame: it counts m_time down, and at zero it sets
 * lowPower and starts the LowPower flicker coroutine. While lowPower holds, LightCtl counts
 * gyroscope shakes inside a one-second window and calls RefreshPower at three, which stops the
 * flicker and refills the battery. Interactive and Discard swap the low and high models and toggle
 * physics; OnEventGet handles switch-off (18) and switch-on (23), which keys 1 and 2 also send.
 */
using System;
using System.Collections;
using FrameWork;
using FrameWork.Battle;
using UnityEngine;

namespace PropsGameObj
{
    public class Flashligh : PropsView
    {

        public GameObject lowPolygon;
        public GameObject highPolgon;

        public Light m_light;
        public Rigidbody m_rigidbody;
        /// <summary>
        /// Start overwrites this with the light's inspector intensity; it is the full brightness
        /// restored on pickup, recharge and switch-on, and the scale for lowPowerCurve during
        /// flicker.
        /// </summary>
        private float lightIntensity = 1.0f;

        /// <summary>
        /// Seconds of light after pickup or recharge; Start and RefreshPower both copy it into
        /// m_time.
        /// </summary>
        public float duration = 120f; //电量总时间
        /// <summary>
        /// Set by Interactive and cleared by Discard; the battery only drains or recharges while it
        /// is true.
        /// </summary>
        private bool pick;
        /// <summary>
        /// Set when m_time first reaches zero; while true, LightCtl stops draining and listens for
        /// shakes, and OnEventGet stops or restarts the flicker according to it.
        /// </summary>
        private bool lowPower;

        /// <summary>
        /// Shakes counted in the current window; reset to 0 when timeLimit runs out or by
        /// RefreshPower.
        /// </summary>
        private int shakeCount;
        /// <summary>
        /// Cleared once gyroscope Y drops to 0.8 or below, which re-arms the next shake.
        /// </summary>
        private bool tilted;
        /// <summary>
        /// Seconds left in the shake window, counting down only after the first shake; e.g. shakes
        /// at 0.0s, 0.4s and 0.9s recharge, but if the third comes after 1s the count has already
        /// gone back to 0.
        /// </summary>
        private float timeLimit = 1f;
        private float m_time;//电量消耗计时
        public AnimationCurve lowPowerCurve;//低电闪烁电流
        public float lightFlickerTime = 2f; //灯光闪烁 2s
        public float lightFlickerInterval = 3f;//灯光正常持续时间 3s
        public AnimationCurve closeLightCurve;

        public float closeLightTime = 1f;
        private bool isClose;

        private Material modelMat;
        public MeshRenderer modelRender;
        private bool matShake = true;
        private float matShakeTime = 1f;

        private Color lerpColor;
        public Color openColor ;
        protected Color closeColor;

        protected override void Start()
        {
            base.Start();
            // Read before anything changes the light, so lightIntensity holds the scene's full
            // brightness.
            lightIntensity = m_light.intensity;
            // Replaces any inspector-assigned Rigidbody with the one on this object; gravity is
            // only turned on when one exists.
            m_rigidbody = GetComponent<Rigidbody>();
            if (m_rigidbody != null)
            {
                m_rigidbody.useGravity = true;
            }

            // Starts with a full battery; draining begins only once the flashlight is picked.
            m_time = duration;

            // Lying in the world, the low model shows and the high one is hidden; Interactive
            // swaps them.
            if (lowPolygon != null)
            {
                lowPolygon.SetActive(true);
            }

            if (highPolgon != null)
            {
                highPolgon.SetActive(false);
            }


        }

        public override void Update()
        {
            base.Update();

            // While switched off, there is no drain and no shake counting, so the battery level
            // stays frozen.
            if (pick && !isClose)
            {
                LightCtl();
            }

            // Keys 1 and 2 go through OnEventGet with this prop's own model as source, the same
            // path as the switch events.
            if (Input.GetKeyDown(KeyCode.Alpha1))//按下关灯事件
            {
                OnEventGet("18", model, "0", "0");
            }
            if (Input.GetKeyDown(KeyCode.Alpha2))//按下开灯事件
            {
                OnEventGet("23", model, "0", "0");
            }
        }

        private void LightCtl()
        {
            if (lowPower)
            {
                // A gyroscope Y reading rising above 0.8 counts as one shake, however many frames
                // it stays there.
                if (Singleton<DeviceInfo>.Instance.GetGyroscopeY() > 0.8f)
                {
                    if (!tilted)
                    {
                        Shake();
                    }
                    tilted = true;
                }
                else
                {
                    tilted = false;
                }

                // The window only runs once at least one shake has been counted.
                if (shakeCount > 0 && timeLimit > 0f)
                {
                    //剩余时间3次摇晃重新摇晃
                    if (shakeCount >= 3)
                    {
                        // RefreshPower ends low power, so from the next frame LightCtl drains
                        // again from a full duration.
                        RefreshPower();
                    }

                    timeLimit -= Time.deltaTime;
                    if (timeLimit <= 0f)
                    {
                        //如果限制时间内没有达到三次重置摇晃次数从新计时
                        shakeCount = 0;
                        timeLimit = 1f;
                    }
                }
            }
            else
            {
                // With duration 120 at 60 fps, about 7200 frames pass before m_time reaches zero.
                m_time -= Time.deltaTime;
                // Reaching zero flips into low power; the coroutine starts only once, because from
                // the next frame on LightCtl takes the shake branch.
                if(m_time<=0.0f && lowPower == false)
                {
                   lowPower=true;
                   StartCoroutine(LowPower());
                }
            }
        }



        public override void Interactive()
        {
            showInteractionUI = false;
            pick = true;
            GameDebug.Log("Get Throw Prop");
            // While held, the body is kinematic and gravity-free, so it does not fall away from
            // where it is held.
            m_rigidbody.useGravity = false;
            m_rigidbody.isKinematic = true;
            if (lowPolygon != null)
            {
                lowPolygon.SetActive(false);
            }

            if (highPolgon != null)
            {
                highPolgon.SetActive(true);
            }

            // Resets the light to full brightness on pickup.
            m_light.intensity = lightIntensity;

            Util.SetParentZero(transform, Player.player.role.lightPoint);

            // Registers itself as the backpack controller's lightProp.
            Singleton<BattleController>.Instance.GetCtrl<BattleBackpackCtrl>().lightProp = this;

            model.DispatchEvent();
        }

        public override void Discard()
        {
            showInteractionUI = true;
            pick = false;
            if (lowPolygon != null)
            {
                lowPolygon.SetActive(true);
            }

            if (highPolgon != null)
            {
                highPolgon.SetActive(false);
            }

            // Detaching it and restoring a non-kinematic body with gravity lets it drop from where
            // it was held.
            transform.SetParent(null);

            m_rigidbody.useGravity = true;

            m_rigidbody.isKinematic = false;
        }

        /// <summary>
        /// Plays one flicker: for lightFlickerTime seconds the intensity follows lowPowerCurve
        /// scaled by lightIntensity, then the last level holds for lightFlickerInterval.
        /// </summary>
        IEnumerator LowPower()
        {
            float t = 0;
            Singleton<AudioController>.Instance.PlayOneShot(AudioName.FlashlightBright);
            while (t < lightFlickerTime)
            {
                // At t = 1s with the 2s default, the curve is read at 0.5, so a curve value of 0.3
                // gives 0.3 × lightIntensity.
                m_light.intensity = lightIntensity * lowPowerCurve.Evaluate(t / lightFlickerTime);
                t += Time.deltaTime;
                // yield return 0 resumes on the next frame.
                yield return 0;
            }
            yield return new WaitForSeconds(lightFlickerInterval);
            // Loops every lightFlickerTime + lightFlickerInterval (5s by default) until
            // RefreshPower clears lowPower and stops coroutines.
            if(lowPower)
            {
                StartCoroutine(LowPower());
            }
        }

        void LightFlickerComplete()
        {
            m_light.intensity=1f;
        }

        public void Shake()
        {
            shakeCount++;
            Singleton<AudioController>.Instance.PlayOneShot(AudioName.Shakingflashlight);//晃动电筒声
        }

        /// <summary>
        /// Outside low power, this only refills m_time and clears the shake state, leaving the
        /// light and coroutines alone.
        /// </summary>
        public void RefreshPower()
        {
            if (lowPower)
            {
                m_light.intensity = lightIntensity;
                // StopAllCoroutines ends the self-restarting LowPower loop, along with any other
                // coroutine on this component.
                StopAllCoroutines();
            }
            m_time = duration;
            lowPower = false;
            shakeCount = 0;
            timeLimit = 1f;
        }

        /// <summary>
        /// Fades intensity along closeLightCurve over closeLightTime, without scaling by
        /// lightIntensity, then sets it to exactly 0.
        /// </summary>
        IEnumerator CloseLight()
        {
            float t = 0;
            while (t < closeLightTime)
            {
                m_light.intensity = closeLightCurve.Evaluate(t / closeLightTime);
                t += Time.deltaTime;
                yield return 0;
            }
            m_light.intensity = 0f;
        }

        public override void OnEventGet(string eventID, PropsModel source, string arg1, string arg2)
        {
            // Event 18 switches off: intensity drops to 0 and isClose stops LightCtl; in low power
            // the flicker is also stopped, so it cannot relight the lamp.
            if (eventID == "18")
            {
                m_light.intensity = 0f;
                isClose = true;
                if (lowPower)
                {
                    StopAllCoroutines();
                }
            }
            // Event 23 acts only when switched off, so repeating it cannot start a second LowPower
            // loop beside a running one.
            if (eventID == "23" && isClose)
            {
                m_light.intensity = lightIntensity;
                isClose = false;
                if (lowPower)
                {
                    StartCoroutine(LowPower());
                }
            }
        }

        public override void JudgePredicate(string iD, Action<PropsEvent> onGetDispatchEvent, PropsEvent dispatchEvent, string arg1, string arg2)
        {
            // Condition 2 always passes, so the dispatch goes ahead whenever this predicate is
            // asked.
            if (iD == "2")
            {
                onGetDispatchEvent(dispatchEvent);
            }
        }

        /// <summary>
        /// Pulses the model's emission from closeColor toward openColor and back over matShakeTime
        /// each way, refreshing GI every frame, and restarts itself by name while matShake is true.
        /// </summary>
        IEnumerator MatShake()
        {
            yield return 0;
            float t = 0;
            while (t < matShakeTime)
            {
                t += Time.deltaTime;
                lerpColor = Color.Lerp(closeColor, openColor, t / m_time);
                modelMat.SetColor("_EmissionColor", lerpColor);
                modelRender.UpdateGIMaterials();
                yield return 0;
            }
            modelMat.SetColor("_EmissionColor", openColor);
            modelRender.UpdateGIMaterials();
            while (t > 0)
            {
                t -= Time.deltaTime;
                lerpColor = Color.Lerp(closeColor, openColor, t / m_time);
                modelMat.SetColor("_EmissionColor", lerpColor);
                modelRender.UpdateGIMaterials();
                yield return 0;
            }
            modelMat.SetColor("_EmissionColor", closeColor);
            modelRender.UpdateGIMaterials();
            if (matShake)
            {
                StartCoroutine("MatShake");
            }
        }

    }

}
