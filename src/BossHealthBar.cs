/*
 * Shows boss health as a row of icons. FillUpHealth spawns one icon per health point, one every
 * healthFillUpDelay seconds, each placed healthOffset further right starting from
 * HealthStartPosition, and then dispatches OnHealthFilledUp. OnBossHit hides icons from the end,
 * using the same index.
 */
using UnityEngine;

public class BossHealthBar : DispatchBehaviour
{
    public GameObject healthPrefab;
    public float healthFillUpDelay = 0.1f;
    public float healthOffset = 1;

    private GameObject[] bossHealthList;
    private Transform healthStartPosition;
    private int currentHealthIndex;
	private Vector3 currentHealthPosition;
    private int bossHealth;

    void Start()
    {
        
    }

    void Update()
    {
        
    }

    public void FillUpHealth(int bossHealth)
    {
        this.bossHealth = bossHealth;
        healthStartPosition = transform.Find("HealthStartPosition");
        currentHealthPosition = healthStartPosition.position;
        bossHealthList = new GameObject[bossHealth];
        FillUpHealthAtCurrentIndex();
    }

    public void FillUpHealthAtCurrentIndex()
    {
        var healthIcon = (GameObject)Instantiate(healthPrefab, currentHealthPosition, Quaternion.identity);
        healthIcon.transform.parent = transform.Find("Health");
        bossHealthList[currentHealthIndex] = healthIcon;

        currentHealthPosition += new Vector3(healthOffset, 0);

        // For a health of 3, icons go in at indices 0, 1 and 2. The index stays at 2, the last
        // icon, and the message fires.
        if (currentHealthIndex < bossHealth - 1) 
        {
            currentHealthIndex++;
            Invoke("FillUpHealthAtCurrentIndex", healthFillUpDelay);
        } else {
            DispatchMessage("OnHealthFilledUp");
        }
    }

    public void OnBossHit(int damage)
    {
        for (int i = 0; i < damage; i++)
        {
            // Once the index falls below zero, any further damage is ignored, so extra hits never
            // read outside the array.
            if (currentHealthIndex < 0)
            {
                return;
            }
            bossHealthList[currentHealthIndex].GetComponent<SpriteRenderer>().enabled = false;
            currentHealthIndex--;
        }
    }
}
