/*
 * Requests the node's MD5, node URL root and file URL root by NodeId and NodeType, and stores them
 * on SoftUpdatesData.Instance. It also derives NodeListFileName from the node URL root. An empty
 * reply or an empty field records RequestNodeMD5Fail and clears NodeMd5 and FileUrlRoot. NextTask
 * runs either way.
 */
using System.Collections;
using System.Text.RegularExpressions;
using UnityEngine;

public class RequestNodeInfo : SoftUpdatesTask
{
    public RequestNodeInfo(SoftUpdatesTask iNextTask) : base(iNextTask)
    {}

    protected override void Work()
    {
        if(!string.IsNullOrEmpty(SoftUpdatesData.Instance.Error))
        {
            this.Stop();
            return;
        }

        TeldatiaWWW httpHelper = SoftUpdatesConfig.Instance.PostRequestNodeMd5AndFileUrlRoot(SoftUpdatesData.Instance.NodeId, SoftUpdatesData.Instance.NodeType);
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

                SoftUpdatesData.Instance.NodeMd5 = htb[SoftUpdatesConfig.Instance.JSON_NODE_MD5] as string;
                SoftUpdatesData.Instance.NodeUrlRoot = htb[SoftUpdatesConfig.Instance.JSON_NODE_URL_ROOT] as string;
                SoftUpdatesData.Instance.FileUrlRoot = htb[SoftUpdatesConfig.Instance.JSON_FILE_URL_ROOT] as string;

                foreach(Match m in new Regex(@"(?<file>[^/]+.txt)", RegexOptions.IgnoreCase).Matches(SoftUpdatesData.Instance.NodeUrlRoot))
                {
                    SoftUpdatesData.Instance.NodeListFileName = m.Value;
                }

                if(SoftUpdatesData.Instance.NodeMd5 == string.Empty || SoftUpdatesData.Instance.NodeUrlRoot == string.Empty || SoftUpdatesData.Instance.FileUrlRoot == string.Empty)
                {
                    error = this.FormatNodeMd5Msg("Response of request NodeMd5(NodeID:{0},{1}) is illegal.");
                }
            }

            if (error != string.Empty)
            {
                SoftUpdatesData.Instance.AddError(error, SoftUpdatesData.ErrorCode.RequestNodeMD5Fail);
                Debug.LogWarning(error);

                // Clearing NodeMd5 to string.Empty makes RequestNodeList skip its request.
                SoftUpdatesData.Instance.NodeMd5 = string.Empty;
                SoftUpdatesData.Instance.FileUrlRoot = string.Empty;
            }

            this.NextTask();
        });
    }

    /// <summary>
    /// Fills {0} with NodeId and {1} with NodeType.
    /// </summary>
    private string FormatNodeMd5Msg(string iMessage)
    {
        return string.Format(iMessage, SoftUpdatesData.Instance.NodeId, SoftUpdatesData.Instance.NodeType);
    }
}
