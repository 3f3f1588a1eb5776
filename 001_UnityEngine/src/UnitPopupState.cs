/// <summary>
/// State that shows a new unit's popup. Only the script binding names it.
/// </summary>
public class UnitPopupState {
	protected internal UnitPopupState(System.UIntPtr dummy) {}
}
