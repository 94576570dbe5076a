/*
 * Gives static access to one scene particle system for bullet tracers. Start copies the serialized
 * system into the static field, and CreatTrasser then emits single particles through it.
 */
using UnityEngine;

public class TrasserEffectsController : MonoBehaviour 
{
    [SerializeField]
    private ParticleSystem _trassersParticles;

    static ParticleSystem _trassersParticlesStatic = null;
    static Color _defaultColor = new Color(1f, 0.8f, 0f, 0.7f);
    static float _defaultSpeed = 150f;
    static float _defaultLifeTime = 0.7f;
	
	

	// Use this for initialization
	void Start () 
    {
        // If several instances exist, the last one to run Start sets the shared system.
        _trassersParticlesStatic = _trassersParticles;
	}

	// Update is called once per frame
	void Update () 
	{
	   
	}

    public static void CreatTrasser(Vector3 startPoint, Vector3 direction, float size = 0.08f)
    {
        // Before any Start has run, or with no system set, no tracer is drawn.
        if (_trassersParticlesStatic == null)
            return;
			
        // Example: a unit direction at speed 150 with a lifetime of 0.7 travels about 105 units.
        _trassersParticlesStatic.Emit(startPoint,  direction*_defaultSpeed, 
            size, _defaultLifeTime, _defaultColor);
    }
}
