/*
 * Steers the cart sideways, using the Horizontal input axis in the editor and the device's x
 * acceleration elsewhere. Steering runs only while gameController's static flags show a started,
 * unpaused, unfinished level. Collisions report through gameController.selfinstance: coins add
 * score, objects tagged avoid cost health and are destroyed, and a levelend trigger clears the
 * level.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

public class tiltControl : MonoBehaviour
{
    Vector3 dir;
    float steer;
    public float rightRange;
    public float LeftRange;

    public float smooth = 2;
    public float tiltAngle = 30;
    Quaternion targetRot;

    AudioSource myaudio;
    public AudioClip coinSound;
    public AudioClip gemSound;

    public AudioClip warningSound;

    // Use this for initialization
    void Start()
    {
        myaudio = this.gameObject.GetComponent<AudioSource>();
    }

    private void FixedUpdate()
    {

        if (!gameController.isPause && !gameController.islevelFail && !gameController.islevelClear && gameController.gameStart)
        {
            if (Application.isEditor)
            {

                steer = Input.GetAxis("Horizontal");

                dir = Vector3.zero;
                dir.x = Input.GetAxis("Horizontal");
                if (dir.sqrMagnitude > 1)
                    dir.Normalize();

                // Inside FixedUpdate, deltaTime returns the fixed step, so at 0.02 s a full axis
                // moves 13 × 0.02 = 0.26 units per step.
                dir *= Time.deltaTime;

                // Input within ±0.2 is a dead zone; the bound is tested before moving, so the cart
                // can pass rightRange or LeftRange by up to one step.
                if (steer > 0.2f)
                {
                    if (transform.localPosition.x < rightRange)
                    {
                        transform.Translate(dir * 13f);
                    }
                }
                else if (steer < -0.2f)
                {
                    if (transform.localPosition.x > LeftRange)
                    {
                        transform.Translate(dir * 13f);
                    }
                }

            }

            else
            {

                dir = Vector3.zero;

                steer = Input.acceleration.x;
                dir.x = Input.acceleration.x;

                // Acceleration can read beyond 1, so an x of 1.5 is cut to 1, which caps a step at
                // 20 × the fixed step; the dead zone here is the narrower ±0.08.
                if (dir.sqrMagnitude > 1)
                    dir.Normalize();

                dir *= Time.deltaTime;

                if (steer > 0.08f)
                {
                    if (transform.localPosition.x < rightRange)
                    {
                        transform.Translate(dir * 20f);
                    }
                }
                else if (steer < -0.08f)
                {
                    if (transform.localPosition.x > LeftRange)
                    {
                        transform.Translate(dir * 20f);
                    }
                }
            }
        }
    }

    private void OnCollisionEnter(Collision col)
    {
        if (col.gameObject.tag.Equals("Coin"))
        {
           gameController.selfinstance.Scoring();

            if(PlayerPrefs.GetString("SoundOn")=="True")
            {
                // A Coin-tagged object whose name contains "diamond" plays the gem clip at twice
                // the volume scale; every coin scores 20 whether or not sound is on.
                if (col.gameObject.name.Contains("diamond"))
                {
                    myaudio.PlayOneShot(gemSound, 2);
                }
                else
                {
                    myaudio.PlayOneShot(coinSound, 1);
                }
            }

        }
        else if (col.gameObject.tag.Equals("avoid"))
        {
            gameController.selfinstance.playerHealth();
            if (PlayerPrefs.GetString("SoundOn") == "True")
            {
                myaudio.PlayOneShot(warningSound, 1);
            }
            // Removing the obstacle keeps it from hitting again and taking more health.
            Destroy(col.gameObject);
        }
    }

    private void OnTriggerEnter(Collider col)
    {
        if (col.gameObject.tag.Equals("levelend"))
        {
            // All three end names lead to the same call; a levelend trigger with any other name
            // does nothing.
            if (col.gameObject.name.Equals("level1end"))
            {
                gameController.selfinstance.levelClearfunx();
            }

            else if (col.gameObject.name.Equals("level2end"))
            {
                gameController.selfinstance.levelClearfunx();
            }

            else if (col.gameObject.name.Equals("level3end"))
            {
                gameController.selfinstance.levelClearfunx();
            }


        }
    }
}
