/*
 * Counts a tank's health down from MaximumHealth by one per collision with an "RPG"-tagged object
 * and mirrors it on a child health bar each frame; at zero or below it marks the tank damaged and
 * hides its canvas, after which further hits are ignored.
 */
using UnityEngine;
using UnityEngine.UI;

public class TankHealthController : MonoBehaviour {

    #region ComponentVariables
    public TankStateController TankStateControllerScript;
    public Image HealthBar;
    private GameObject TankCanvas;
    #endregion

    public float MaximumHealth = 10;
    public float CurrentHealth;

    public bool IsDamage;


    void Awake()
    {
        CurrentHealth = MaximumHealth;
    }

	void Start()
    {
        TankStateControllerScript = GetComponent<TankStateController>();
        HealthBar = this.transform.Find("Tank Canvas").Find("HealthBG").Find("HealthBar").GetComponent<Image>();
        TankCanvas = this.transform.Find("Tank Canvas").gameObject;
    }

    void Update()
    {
        // Fill is the remaining fraction, e.g. 7 of 10 health gives 0.7.
        HealthBar.fillAmount = CurrentHealth / MaximumHealth;

        if(CurrentHealth <= 0)
        {
            IsDamage = true;
            TankCanvas.SetActive(false);
        }
    }

    void OnCollisionEnter(Collision Coll)
    {
        if(Coll.gameObject.tag == "RPG" && !IsDamage)
        {
            CurrentHealth -= 1;
        }
    }

}
