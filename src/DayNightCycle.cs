/*
 * Advances a game clock in which every seg_hora real seconds is one hour. Each hour notifies
 * Metabolismo, and every 24 hours starts a day that grows active plants tagged flora and respawns
 * objects. Each frame also tints the main camera's background between color1 and color2 by the
 * squared distance from the sun to the character.
 */
using UnityEngine;

public class DayNightCycle : MonoBehaviour {

    public static DayNightCycle instance = null;
    public int seg_hora = 24;
    public Transform sol;
    public Transform character;
    public int dias;
    public int horas;
    private float seg_juego;

    public Camera lcam;
    public Camera rcam;
    public Color color1 = Color.blue;
    public Color color2 = Color.black;
    public GameObject estrellas;
    public float distance;
    private Metabolismo metabolismo;

   

    void Awake () {
        instance = this;
    }

    // Use this for initialization
    void Start () {
        metabolismo = GameObject.Find("FP").GetComponent<Metabolismo>();

    }
	
	// Update is called once per frame
	void Update () {
        
            seg_juego += Time.deltaTime;
            if (seg_juego >= seg_hora)
            {
                metabolismo.avanzarHora();
                horas++;
                // Leftover time is dropped at rollover, so an overshooting frame does not carry
                // into the next hour.
                seg_juego = 0;
                if (horas == 24)
                {
                    dias++;
                    horas = 0;
                     Debug.Log(" dia " + dias);
                     GrowPlants();
                     GetComponent<Respawn>().RespawnObjects();
                }
            }
        
        // variacion de oscuridad/luz
        float maxDistance = ( sol.transform.position - character.transform.position).sqrMagnitude;
        // Dividing by 700 squared maps a distance of 700 to 1, where Lerp reaches color2; a
        // distance of 350 gives 0.25, and Lerp clamps values above 1.
        maxDistance = maxDistance / (700 * 700);
        Camera.main.backgroundColor = Color.Lerp(color1, color2, maxDistance);
    }

    public void GrowPlants() {
        var plants = GameObject.FindGameObjectsWithTag("flora");
        foreach(var plant in plants)
        {
            if(plant.GetComponent<GrowObject>().isActiveAndEnabled)
                plant.GetComponent<GrowObject>().Grow();
        }
    }
}
