/*
 * Carries what is needed to send, time, retry and report one web request, including its driving
 * coroutines and result callbacks.
 */
using System;
using System.Collections;
using UnityEngine;
using Newtonsoft.Json;
using UnityEngine.Networking;

[Serializable]
public class APIRequests
{
	public byte[] pdata;
	public string url;
	public bool isShowErrorMessage;
	public RequestType requestCode;
	public IEnumerator requestMethod;
	public IEnumerator timerMethod;
	public int retryCount = 0;
	public Action<RequestType, string, bool, string> callbackMethod;
	public Action<float, RequestType> progressCallBackMethod;
}
