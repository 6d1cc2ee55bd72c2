namespace Core.UI
{
	/// <summary>
	/// A screen or popup shown by the WidgetManager; the top one handles the keys.
	/// </summary>
	public class Widget : BaseGameEntity
	{
		/// <summary>
		/// Handles the keys while the widget is on top.
		/// </summary>
		public virtual void ProcessKeyEvents()
		{
		}
	}
}
