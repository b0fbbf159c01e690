using UnityEngine;

public class SaveExtraData : MonoBehaviour
{
	public bool saveTmp;
    public SaveComponent[] extraSaveComponentsToSave;
	
    // Use this for initialization
	void Start ()
	{
	
	}

	// Update is called once per frame
	void Update ()
	{
	
	}

	/// <summary>
	/// Saves every listed component, all with the same saveTmp flag.
	/// </summary>
	public virtual void DoSave()
    {
		for (int i = 0; i < extraSaveComponentsToSave.Length; i++)
        {
			extraSaveComponentsToSave[i].Save(saveTmp);
		}
    }
}
