/*
 * Fetches the node's file list when NodeMd5 is non-empty and IsNeedUpdate is set, and decodes it
 * into SoftUpdatesData.Instance.DestList. NextTask runs on every path, including failure, leaving
 * any recorded error for the next task's check.
 */
using System.Collections;
using UnityEngine;

public class RequestNodeList : SoftUpdatesTask
{
    public RequestNodeList(SoftUpdatesTask iNextTask) : base(iNextTask)
    {}

    protected override void Work()
    {
        if(!string.IsNullOrEmpty(SoftUpdatesData.Instance.Error))
        {
            this.Stop();
            return;
        }

        if(SoftUpdatesData.Instance.NodeMd5 != string.Empty && SoftUpdatesData.Instance.IsNeedUpdate)
        {
            TeldatiaWWW httpHelper = SoftUpdatesConfig.Instance.PostRequestNodeList();
            System.Action response = () =>
            {
                string error = string.Empty;

                // Only an empty body is treated as a failure; a body that is not a JSON object
                // sets DestList to null through the as cast.
                if(httpHelper.text == string.Empty)
                {
                    error = string.Format("Request the NodeList(NodeID:{0},{1}) fail.", SoftUpdatesData.Instance.NodeId, SoftUpdatesData.Instance.NodeType);
                }
                else
                {
                    SoftUpdatesData.Instance.DestList = MiniJSON.jsonDecode(httpHelper.text) as Hashtable;
                }

                if (error != string.Empty)
                {
                    SoftUpdatesData.Instance.AddError(error, SoftUpdatesData.ErrorCode.RequestNodeListFail);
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
