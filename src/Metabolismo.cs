/*
 * Tracks the player's survival stats on a 0–100 scale and mirrors them into text and slider UI.
 * avanzarHora applies one hour: hunger and thirst drain health once they hit zero, food and water
 * above zero regenerate it, and both then drop by 2. Comer, Beber and TakeDamage change stats from
 * outside. morir runs once to flag death here and on the GameController, disable first-person
 * control and start the death UI.
 */
using UnityEngine;
using UnityEngine.UI;

public class Metabolismo : MonoBehaviour
{
  public static Metabolismo instance;

  public float vida = 100;
  public float alimentacion = 100;
  public float hidratacion = 100;
  public float energia = 100;
  public float temperatura = 36f;
  public float bienestar = 100;

  public GameObject uidead;

  public Text vidaUI;
  public Text alimentacionUI;
  public Text hidratacionUI;
  public Text energiaUI;
  public Slider health_ui;
  public Slider food_ui;
  public Slider water_ui;

  public float horas_desnutricion;
  public float horas_deshidratacion;

  private bool isDead;

  private GameObject fp;
  private GameObject gc;

  void Awake()
  {
    instance = instance == null ? this : instance;
  }

  void Start()
  {
    fp = GameObject.Find("FP");
    gc = GameObject.Find("GameController");
  }

  public void avanzarHora()
  {
    if (!isDead)
    {

      // These counters only grow while a stat sits at zero and are reset by Comer or Beber.
      if (alimentacion == 0) { horas_desnutricion++; }
      if (hidratacion == 0) { horas_deshidratacion++; }

      // Per hour this drains about 0.14 health while starving and about 1.39 while dehydrated,
      // both applying together.
      if (horas_desnutricion > 0) { vida -= (1 / 7.2f); }
      if (horas_deshidratacion > 0) { vida -= (10 / 7.2f); }
      if (vida <= 0) { morir(); }

      if (alimentacion > 0  && hidratacion > 0 && vida < 100)
      {
        // Regain is a tenth of the average of food and water: 80 and 60 give 7.
        float regain = ((alimentacion + hidratacion)/2f)*0.10f;
        vida = vida + regain > 100 ? 100 : vida + regain;
      }


      // Runs after the health checks, so a stat reaching zero this hour only starts draining
      // health on the next call.
      alimentacion = alimentacion - 2 >= 0 ? alimentacion - 2 : 0;
      hidratacion = hidratacion - 2 >= 0 ? hidratacion - 2 : 0;
      setUI();
    }
  }

  public void Comer(float val, bool ignore_full = false)
  {
    horas_desnutricion = 0;
    alimentacion += val;
    // ignore_full lets food exceed 100; otherwise it is clamped.
    alimentacion = alimentacion > 100 && !ignore_full ? 100 : alimentacion;
    setUI();
  }

  public void Beber(float val, bool ignore_full = false)
  {
    horas_deshidratacion = 0;
    hidratacion += val;
    hidratacion = hidratacion > 100 && !ignore_full ? 100 : hidratacion;
    setUI();
  }

  public void Alimentar(float alimento, float bebida, bool ignore_full = false)
  {
    Comer(alimento, ignore_full);
    Beber(bebida, ignore_full);
  }

  public void morir()
  {
    // The guard makes death run only once even if health keeps dropping.
    if (!isDead)
    {
      vida = 0;
      isDead = true;
      gc.GetComponent<GameController>().isDead = true;
      fp.GetComponent<FirstPersonController>().enabled = false;
      StartCoroutine(gc.GetComponent<GameController>().DeadUI());
    }
  }

  private void setUI()
  {
    vidaUI.text = vida.ToString();
    alimentacionUI.text = alimentacion.ToString();
    hidratacionUI.text = hidratacion.ToString();

    // Sliders get fractions, so they expect a 0–1 range.
    health_ui.value = vida/100;
    food_ui.value = alimentacion/100;
    water_ui.value = hidratacion/100;
  }

  public void TakeDamage(float value)
  {
    if (!isDead)
    {
      vida -= value;
      setUI();
      if (vida <= 0) { morir(); }
    }
  }

  public bool IsDead()
  {
    return isDead;
  }
}
