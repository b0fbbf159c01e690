/*
 * Saves the current frame of an Animation2D as a decimal string and restores it on load, so the
 * animation resumes on the same frame.
 */
using UnityEngine;

public class Animation2DSaveComponent : SaveComponent {

	public override void Save (bool saveTmpData = false) {
		Animation2D animationToSave = GetComponent<Animation2D>();
		int indexOfTheFrameToSave = animationToSave.GetCurrentFrame();
		
		// A frame equal to frames.Length is stepped back by one, so a finished 8-frame animation
		// saves 7, the last valid index.
		if(animationToSave.GetCurrentFrame() == animationToSave.frames.Length) {
			indexOfTheFrameToSave -= 1;
		}
		
		SaveData(indexOfTheFrameToSave + string.Empty);
	}	
	
	public override void Load (bool loadTmpData = false) {
		Animation2D animationToLoad = GetComponent<Animation2D>();
		int indexOfTheFrameToLoad = animationToLoad.GetCurrentFrame();
	
		string[] splittedData = LoadDataSplitted();
		if(splittedData.Length > 0)  {
			try {
				indexOfTheFrameToLoad = System.Convert.ToInt32(splittedData[0]);
			} catch (System.FormatException) {
				Logger.Log("probably empty string!");
			}
			
		}
		
		animationToLoad.SetCurrentFrame(indexOfTheFrameToLoad);
	}
}
