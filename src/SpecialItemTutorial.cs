/// <summary>
/// The hint shown for a while when a special item is bought; the ShopKeeper finds it by its type.
/// </summary>
public class SpecialItemTutorial : SimpleTutorialComponent {

	public enum SpecialItemType {
		KNIFE,
		DYNAMITE,
		SHOTGUN
	}

	public SpecialItemType specialItemType;
}
