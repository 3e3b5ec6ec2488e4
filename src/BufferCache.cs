/*
 * Holds the latest buff list from the server and the level-relative time it arrived, which BuffUI
 * subtracts from remain_second to get time left; it also sends timeout and list requests.
 */
using PBProtocol;
using protobuf;
using UnityEngine;
using System;

public class BufferCache
{
	public Action<AckBuffers> onBuffers;
	public AckBuffers ackBuffers = new AckBuffers();
	/// <summary>
	/// Time.timeSinceLevelLoad at the moment of receipt, reset with every AckBuffers.
	/// </summary>
	public float beginTime;
	public BufferCache()
	{
		RegistNetMessage();
	}


	public void RegistNetMessage()
	{
		Client.RegistCallback<AckBuffers>(PBProtocol.PBProtocol.AckBuffers, (AckBuffers info) => {
			ackBuffers = info;
			beginTime = Time.timeSinceLevelLoad;
			Debug.Log(ColorStr.Magenta("On Receive AckBuffers"));
			onBuffers?.Invoke(info);
		});
	}

	public void SendBufferTimeout(int id)
	{
		Debug.Log(ColorStr.Magenta("On Send BufferTimeout"));
		ReqBufferTimeout req = new ReqBufferTimeout();
		req.id = id;

		Client.Instance.SendMessage<ReqBufferTimeout>(PBProtocol.PBProtocol.ReqBufferTimeout, req, needLog: true);
	}

	public void SendReqBuffers()
	{
		Debug.Log(ColorStr.Magenta("On Send Buffers"));
		ReqBufferTimeout req = new ReqBufferTimeout();

		Client.Instance.SendMessage<ReqBufferTimeout>(PBProtocol.PBProtocol.ReqBuffers, req, needLog: true);
	}
}
