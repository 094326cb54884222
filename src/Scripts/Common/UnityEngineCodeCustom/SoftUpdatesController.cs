/*
 * These are two tasks of the soft-update chain. UpdateEnd only hands control on.
 * WriteNodeListAndMd5 stops if an error is recorded; otherwise it may save the server list as JSON
 * to the path LoadLocalNodeList reads, and then the node md5.
 */
using UnityEngine;
public class UpdateEnd : SoftUpdatesTask {
   
	public UpdateEnd(SoftUpdatesTask iNextTask) : base (iNextTask) {}

	protected override void Work()
	{
		NextTask();
	}
}

public class WriteNodeListAndMd5 : SoftUpdatesTask {
   
	public WriteNodeListAndMd5(SoftUpdatesTask iNextTask) : base (iNextTask) {}

	protected override void Work()
	{
		if (!string.IsNullOrEmpty(SoftUpdatesData.Instance.Error))
		{
			Stop();
			return;
		}

		// The save happens only when a server md5 is present and CompareNodeMd5 found it
		// different. The list is written before SaveNodeMd5 runs.
		if(SoftUpdatesData.Instance.NodeMd5 != string.Empty && SoftUpdatesData.Instance.IsNeedUpdate)
		{
			(new SoftUpdatesWriter()).WriteToFile(
				SoftUpdatesConfig.Instance.MergeLocalListPath("0"),
				MiniJSON.jsonEncode(SoftUpdatesData.Instance.DestList));
			SoftUpdatesData.Instance.SaveNodeMd5();
		}

		NextTask();
	}
}
