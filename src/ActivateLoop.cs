/*
 * Starts this object's audio source whenever music is enabled, it isn't playing and the engine
 * isn't in its intro, so the track restarts each time it ends.
 */
using UnityEngine;

public class ActivateLoop : MonoBehaviour
{

    private GameEngine engine;
    private _TinyKeepMain main;
	
    void Start()
    {
        engine = GameObject.Find("+Main").GetComponent<GameEngine>();
        main = GameObject.Find("+Main").GetComponent<_TinyKeepMain>();
    }
    
    void Update()
    {
        if(main.enableMusic && !audio.isPlaying && !engine.intro)
        {
            audio.Play();
        }
    }
}
