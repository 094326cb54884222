using UnityEngine;
public class UpdateEnd : TordaRixUpdatesTask {
   
	public UpdateEnd(TordaRixUpdatesTask iNextTask) : base (iNextTask) {}

	protected override void Work()
	{
		NextTask();
	}
}

public class WriteNodeListAndMd5 : TordaRixUpdatesTask {
   
	public WriteNodeListAndMd5(TordaRixUpdatesTask iNextTask) : base (iNextTask) {}

	protected override void Work()
	{
		if (!string.IsNullOrEmpty(TordaRixUpdatesData.Instance.Error))
		{
			Stop();
			return;
		}

		if(TordaRixUpdatesData.Instance.NodeMd5 != string.Empty && TordaRixUpdatesData.Instance.IsNeedUpdate)
		{
			(new SoftUpdatesWriter()).WriteToFile(
				TordaRixUpdatesConfig.Instance.MergeLocalListPath("0"),
				MiniJSON.jsonEncode(TordaRixUpdatesData.Instance.DestList));
			TordaRixUpdatesData.Instance.SaveNodeMd5();
		}

		NextTask();
	}
}
