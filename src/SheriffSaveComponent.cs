/*
 * Saves the sheriff's position and state only while he is in sherrifStateToSave, which defaults to
 * Laying, and restores both on load. The data is "x,y" written with the invariant culture, then
 * SaveUtils.DATA_SPLITTER, then the state name, for example "3.5,-1.25" followed by the splitter
 * and "Laying".
 */
using UnityEngine;
using System.Globalization;

 public class SheriffSaveComponent : SaveComponent {
 	
	public Sherrif.SherrifState sherrifStateToSave = Sherrif.SherrifState.Laying;
	
	override public void Save(bool saveTmpData = false) {
		Sherrif sherrif = GetComponent<Sherrif>();
		if(sherrif.GetSherrifState() != sherrifStateToSave) {
			Logger.Log("Don't save for sheriff when he is not laying");		
			return;
		}
		
		string posDataString = transform.position.x.ToString(CultureInfo.InvariantCulture) + "," + transform.position.y.ToString(CultureInfo.InvariantCulture);
		string stateDataString = sherrif.GetSherrifState().ToString();
		
		string dataString = posDataString + SaveUtils.DATA_SPLITTER + stateDataString;
		
		SaveData(dataString);
	}
	
	override public void Load(bool loadTmpData = false) {
		Sherrif sherrif = GetComponent<Sherrif>();
		
		Vector3 pos = transform.position;
		string state = sherrif.GetSherrifState().ToString();
		string[] data = LoadDataSplitted();
		// With fewer than two parts, the position and state are left unchanged.
		if(data.Length > 1) {
			string posData = data[0];
			// The invariant culture keeps the decimal mark a dot on every locale, so the comma
			// split is not broken; z keeps its current value.
			pos.x = (float) System.Convert.ToDouble(posData.Split(',')[0], CultureInfo.InvariantCulture);
			pos.y = (float) System.Convert.ToDouble(posData.Split(',')[1], CultureInfo.InvariantCulture);
			
			state = data[1];
			
			transform.position = pos;
			sherrif.SetSherrifState(state);
		}
	}
}
