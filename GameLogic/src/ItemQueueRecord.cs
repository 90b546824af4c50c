/*
 * Tracks one queued item. After OnTrigger, progress grows by elapse / 10 per update, so removal is
 * requested once the accumulated elapse exceeds 10.
 */
namespace GameLogic
{
	public class ItemQueueRecord : IFxProcessTrigger
	{
		public ItemQueueRecord(ItemProgress itemProgress)
		{
			ItemProgress = itemProgress;
		}

		public void OnUpdate(float elapse)
		{
			if (Started)
			{
				Progress += elapse / 10f;
			}
		}

		public bool NeedToRemove()
		{
			return Progress > 1f;
		}

		public void OnTrigger()
		{
			Started = true;
		}

		public readonly ItemProgress ItemProgress;

		public float Progress;

		private bool Started;
	}
}
