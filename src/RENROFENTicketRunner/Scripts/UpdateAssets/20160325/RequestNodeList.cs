using System.Collections;
using UnityEngine;

public class RequestNodeList : TordaRixUpdatesTask
{
    public RequestNodeList(TordaRixUpdatesTask iNextTask) : base(iNextTask)
    {}

    protected override void Work()
    {
        if(!string.IsNullOrEmpty(TordaRixUpdatesData.Instance.Error))
        {
            this.Stop();
            return;
        }

        if(TordaRixUpdatesData.Instance.NodeMd5 != string.Empty && TordaRixUpdatesData.Instance.IsNeedUpdate)
        {
            TeldatiaWWW httpHelper = TordaRixUpdatesConfig.Instance.PostRequestNodeList();
            System.Action response = () =>
            {
                string error = string.Empty;

                if(httpHelper.text == string.Empty)
                {
                    error = string.Format("Request the NodeList(NodeID:{0},{1}) fail.", TordaRixUpdatesData.Instance.NodeId, TordaRixUpdatesData.Instance.NodeType);
                }
                else
                {
                    TordaRixUpdatesData.Instance.DestList = MiniJSON.jsonDecode(httpHelper.text) as Hashtable;
                }

                if (error != string.Empty)
                {
                    TordaRixUpdatesData.Instance.AddError(error, TordaRixUpdatesData.ErrorCode.RequestNodeListFail);
                    Debug.LogWarning(error);
                }

                this.NextTask();
            };
            httpHelper.Send(response);
        }
        else
        {
            this.NextTask();
        }
    }
}
