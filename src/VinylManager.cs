using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Spawns vinyls at child VinylSaveComponent spots. Collected names are first removed from the
/// vinyls pool, then each uncollected spot gets a random remaining vinyl, which leaves the pool so
/// it cannot spawn twice. Save does nothing, so the choice is made anew on every Load.
/// </summary>
public class VinylManager : SaveComponent {
	
	public List<Vinyl> vinyls;
	
	private VinylSaveComponent[] vinylSaveComponents;
	
	public override void Start(){
		vinylSaveComponents = GetComponentsInChildren<VinylSaveComponent>();
		Load();
	}
	
	public override void Load (bool tmpData=false)
	{
		RemoveAllUsedVinyls();
		for(int i = 0; i < vinylSaveComponents.Length; i++){
			VinylSaveComponent vinylSaveComponent = vinylSaveComponents[i];
			vinylSaveComponent.Load(false);

			// Once the pool is empty, the remaining uncollected spots stay empty.
			if(!vinylSaveComponent.HasBeenCollected() && vinyls.Count > 0){
				int randomIndex = Random.Range(0, vinyls.Count);
				Vinyl loot = (Vinyl)Instantiate(vinyls[randomIndex], vinylSaveComponent.transform.position, Quaternion.identity);
				vinyls.RemoveAt(randomIndex);
				loot.transform.parent = vinylSaveComponent.transform;
				loot.AddEventListener(vinylSaveComponent.gameObject);
				loot.OnSpawned();
				
				loot.SetAsHiddenVinyl(vinylSaveComponent.isHidden);
			}
		}
	}
	
	private void RemoveAllUsedVinyls(){
		string[] allCollectedVinyls = SaveUtils.LoadAllCollectedVinylsSplitted();
		
		if(allCollectedVinyls == null){return;}
		
		for(int j = 0; j < allCollectedVinyls.Length; j++){
			for(int i = 0; i < vinyls.Count; i++){
				// Matching is by name prefix. The i-- after RemoveAt rechecks the index the next
				// element shifted into; for example, removing index 2 moves index 3 to 2.
				if(vinyls[i].name.StartsWith(allCollectedVinyls[j])){
					vinyls.RemoveAt(i);i--;
				}
			}
		}
	}
	
	public override void Save (bool saveTmpData)
	{
		
	}
}
