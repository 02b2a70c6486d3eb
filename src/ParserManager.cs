/*
 * MonoBehaviour whose Start and Update hooks are empty, so attaching it does nothing.
 */
using UnityEngine;

public class ParserManager : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
