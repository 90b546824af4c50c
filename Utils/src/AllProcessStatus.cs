/*
 * Combines several process statuses into one that counts as ended only when every member has
 * ended. An empty list counts as ended, because All returns true when there are no elements.
 */
using System.Collections.Generic;
using System.Linq;

namespace Utils {
	public class AllProcessStatus : IProcessStatus {
		readonly List<IProcessStatus> ProcessStatusList;

		public bool Ended => ProcessStatusList.All(processStatus => processStatus.Ended);

		public AllProcessStatus() => ProcessStatusList = new List<IProcessStatus>();
		public AllProcessStatus(IEnumerable<IProcessStatus> processStatusList) => ProcessStatusList = processStatusList.ToList();

		public void Add(IProcessStatus processStatus) => ProcessStatusList.Add(processStatus);
	}
}
