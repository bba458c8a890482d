using UnityEngine;

/// <summary>
/// Reports the outcome of a service request.
/// </summary>
public delegate void ServicesCallback (GameObject sender, RequestArgs args, RequestResult result);
