/*
 * Drives a one-time charm delivery by the companion duck. Until the saved text is "True", Load
 * shows the charm, sends the duck to churchDeliveryPosition at newFlySpeed and listens for its
 * arrival; after that the duck simply flies. Start is overridden empty, so loading only happens
 * when Initialize is called, which first fetches the duck.
 */
using UnityEngine;

public class DalvedexCarryLuckCharmSaveComponent : SaveComponent {

	
	public SoundObject churchBellSound;
	public Transform churchDeliveryPosition;
	public GameObject charmToCarry;
	
	private bool hasAlreadyBroughtCharm = false;
	private VillageDuckCompanion villageDuckCompanion;
	public float newFlySpeed = .8f;
	
	public override void Start () {
	}
	
	public void Initialize () {
		villageDuckCompanion = GetComponent<VillageDuckCompanion>();
		Load(false);
	}
	
	public override void Load (bool loadTmpData) {
		string data = LoadFullData();
		if(data.Length > 0) {
			// Only the exact text "True", which a true bool turns into, counts; any other nonempty
			// text sets the flag to false.
			hasAlreadyBroughtCharm = data == "True" ? true : false;
		}
		
		if(!hasAlreadyBroughtCharm) {
			charmToCarry.active = true;
			villageDuckCompanion.FlyToSpecialTarget(churchDeliveryPosition);
			villageDuckCompanion.GetComponent<BodyControl>().SetMoveSpeed(newFlySpeed);
			
			villageDuckCompanion.AddEventListener(gameObject);
		} else {
			villageDuckCompanion.OnStartFlying();
		}
	}
	
	public override void Save (bool saveTmpData) {
		SaveData(hasAlreadyBroughtCharm + string.Empty);
	}
	
	public void OnSpecialTargetReached() {
		// The duck is looked up on this collider's own gameObject. Delivery then saves the flag at
		// once, destroys the charm, restores the speed and rings the bell.
		VillageDuckCompanion duckGoingToDeliver = collider.gameObject.GetComponent<VillageDuckCompanion>();
		if(duckGoingToDeliver) {
		  hasAlreadyBroughtCharm = true;
		  Save(false);
		  
			Destroy(charmToCarry.gameObject);
			
			duckGoingToDeliver.OnStartFlying();
			duckGoingToDeliver.GetComponent<BodyControl>().ResetMoveSpeed();
			churchBellSound.Play(true);
		}
	}
	

}
