/*
 * Tracks a hit-point value and, once another caller lowers it to zero or below and calls
 * CheckHealth, runs a one-time destruction sequence chosen by the object's tag. Buildings and
 * vehicles are both handed over to physics and add score and experience to the QuestManager found
 * at Start. Each counts toward quest 12 or quest 8 respectively when it has a PointingTarget.
 * Start must run before CheckHealth, since QM and source are set there.
 */
using UnityEngine;

public class VehicleHealth : MonoBehaviour
{

    public int Health;

    private QuestManager QM;

    public GameObject PointingTarget;

    private AudioSource source;

    /// <summary>
    /// Start resets Health to this value, overwriting any value set for Health in the Inspector.
    /// </summary>
    private int maxHealth = 100;

    /// <summary>
    /// Set the first time Health is found at zero or below, so later CheckHealth calls award no
    /// further score or experience.
    /// </summary>
    private bool destroyed;

    void Start()
    {
        QM = FindObjectOfType<QuestManager>();
        Health = maxHealth;
        // The sound is taken from the PointingTarget, not from this object; without a target,
        // source stays null and no sound plays.
        if (PointingTarget && PointingTarget.GetComponent<AudioSource>())
        {
            source = PointingTarget.GetComponent<AudioSource>();
        }
    }

    public void CheckHealth()
    {
        if (Health <= 0)
        {
            if (destroyed == false)
            {
                destroyed = true;

                // Objects tagged neither Building nor Vehicle are marked destroyed but otherwise
                // left untouched.
                if (this.tag == "Building")
                {
                    this.GetComponent<Rigidbody>().useGravity = true;
                    this.GetComponent<Rigidbody>().isKinematic = false;

                    if (QuestManager.ins.DustStorm)
                    {
                        // The dust effect is spawned at this object's position and removed after 5
                        // seconds.
                        GameObject dustStorm = Instantiate(QuestManager.ins.DustStorm, transform.position, Quaternion.identity);
                        dustStorm.SetActive(true);
                        Destroy(dustStorm, 5);
                    }

                    if (this.GetComponent<BoxCollider>())
                    {
                        this.GetComponent<BoxCollider>().enabled = false;
                    }
                    if (this.GetComponent<ShakeObject>())
                    {
                        this.GetComponent<ShakeObject>().Shake();
                    }

                    if (source)
                    {
                        source.Play();
                    }
                    // A building counts toward objectDestroyed only during quest 12 and only if it
                    // has a PointingTarget, which is then removed after 5 seconds.
                    if (QM.currentQuest == 12)
                    {
                        if (PointingTarget)
                        {
                            Destroy(PointingTarget, 5);
                            QM.objectDestroyed += 1;
                        }
                    }
                    QM.GainExp(50);
                    QM.currentScore = QM.currentScore + 150;
                    QM.CheckQuestProgress();
                    // The 7-second delay leaves time for the fall, shake and dust before the
                    // building is removed.
                    Destroy(this.gameObject, 7);
                }
                else
                {
                    if (this.tag == "Vehicle")
                    {
                        if (this.GetComponent<DestroyObjectC>())
                        {
                            this.GetComponent<DestroyObjectC>().enabled = true;
                        }
                        if (this.GetComponent<PatrollingAiC>())
                        {
                            this.GetComponent<PatrollingAiC>().enabled = false;
                        }
                        // Physics is switched on only if the body was kinematic; a non-kinematic
                        // body keeps its current gravity setting.
                        if (this.GetComponent<Rigidbody>().isKinematic)
                        {
                            this.GetComponent<Rigidbody>().useGravity = true;
                            this.GetComponent<Rigidbody>().isKinematic = false;
                        }
                        QM.MainCam.GetComponent<RFX4_CameraShake>().PlayShake();
                        QM.currentScore += 100;
                        if (QM.currentQuest == 8)
                        {
                            if (PointingTarget)
                            {
                                QM.objectDestroyed += 1;
                                Destroy(PointingTarget, 5);
                            }
                        }
                        // Random.Range with ints excludes the upper bound, so a vehicle gives 30
                        // to 59 experience, against a building's fixed 50 plus 150 score.
                        QM.GainExp(Random.Range(30, 60));
                        QM.CheckQuestProgress();
                    }
                }
            }

        }
    }

}
