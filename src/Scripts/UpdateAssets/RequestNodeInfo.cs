using System.Collections;
using System.Text.RegularExpressions;
using UnityEngine;

public class RequestNodeInfo : TordaRixUpdatesTask
{
    public RequestNodeInfo(TordaRixUpdatesTask iNextTask) : base(iNextTask)
    {}

    protected override void Work()
    {
        if(!string.IsNullOrEmpty(TordaRixUpdatesData.Instance.Error))
        {
            this.Stop();
            return;
        }

        TeldatiaWWW httpHelper = TordaRixUpdatesConfig.Instance.PostRequestNodeMd5AndFileUrlRoot(TordaRixUpdatesData.Instance.NodeId, TordaRixUpdatesData.Instance.NodeType);
        httpHelper.Send(() =>
        {
            string error = string.Empty;

            if(httpHelper.text == string.Empty)
            {
                error = this.FormatNodeMd5Msg("Request NodeMd5(NodeID:{0},{1}) fail.");
            }
            else
            {
                Debug.Log("RequestNodeMd5: " + httpHelper.text);

                Hashtable htb = MiniJSON.jsonDecode(httpHelper.text) as Hashtable;

                TordaRixUpdatesData.Instance.NodeMd5 = htb[TordaRixUpdatesConfig.Instance.JSON_NODE_MD5] as string;
                TordaRixUpdatesData.Instance.NodeUrlRoot = htb[TordaRixUpdatesConfig.Instance.JSON_NODE_URL_ROOT] as string;
                TordaRixUpdatesData.Instance.FileUrlRoot = htb[TordaRixUpdatesConfig.Instance.JSON_FILE_URL_ROOT] as string;

                foreach(Match m in new Regex(@"(?<file>[^/]+.txt)", RegexOptions.IgnoreCase).Matches(TordaRixUpdatesData.Instance.NodeUrlRoot))
                {
                    TordaRixUpdatesData.Instance.NodeListFileName = m.Value;
                }

                if(TordaRixUpdatesData.Instance.NodeMd5 == string.Empty || TordaRixUpdatesData.Instance.NodeUrlRoot == string.Empty || TordaRixUpdatesData.Instance.FileUrlRoot == string.Empty)
                {
                    error = this.FormatNodeMd5Msg("Response of request NodeMd5(NodeID:{0},{1}) is illegal.");
                }
            }

            if (error != string.Empty)
            {
                TordaRixUpdatesData.Instance.AddError(error, TordaRixUpdatesData.ErrorCode.RequestNodeMD5Fail);
                Debug.LogWarning(error);

                TordaRixUpdatesData.Instance.NodeMd5 = string.Empty;
                TordaRixUpdatesData.Instance.FileUrlRoot = string.Empty;
            }

            this.NextTask();
        });
    }

    private string FormatNodeMd5Msg(string iMessage)
    {
        return string.Format(iMessage, TordaRixUpdatesData.Instance.NodeId, TordaRixUpdatesData.Instance.NodeType);
    }
}
