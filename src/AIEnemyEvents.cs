/// <summary>
/// Objects announce themselves through onRefreshTargetList; it is null while no one listens.
/// </summary>
public class AIEnemyEvents
{
	public delegate void RefreshTargetListHandler(AIEventArgs args);
	public static RefreshTargetListHandler onRefreshTargetList;
}
