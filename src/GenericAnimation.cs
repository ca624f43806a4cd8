using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Contienes la informacion de una animacion.
/// Para crear una, solamente hay que pasarle todos los sprites en orden al arreglo y ponerle la cantidad de frames por segundo, con eso sera suficiente.
/// Tiene ademas un <b>UnityEvent</b> que si queremos podemos nada mas en un lugar y hacer que ciertas cosas se ejecuten cuando la animación termine.
/// </summary>
[System.Serializable]
public class GenericAnimation
{
    public string name;

    public float speed = 0f;

    /// <summary>
    /// Cuantos ticks se demora en llegar a cambiar de sprite, calculadas basandose en su velocidad.
    /// </summary> 
    [HideInInspector]
    public float ticksPerFrame;

    /// <summary>
    /// Los sprites de la animacion en orden.
    /// </summary>
    public Sprite[] spritesAnim;
     
    /// <summary>
    /// Un evento de Unity que colocas de forma dinamica si necesitas que se gatillen funciones despues de que la animacion termina.
    /// </summary>
    public UnityEvent endAnimationEvent;

    public bool loop = true;
}

///<summary>
///Un animador generico que cambia los sprites de la lista de cualquier objeto en Unity, funciona especificamente para <b>GenericAnimation</b>
///para cualquier otro caso no sera posible guardar estas animaciones.
///</summary>
public class GenericAnimator : MonoBehaviour
{
    public GenericAnimation[] animationsList;
    private SpriteRenderer spriteRen;
    private Image image;
    public bool usingCanvasImage = false;

    public string state;
    private int stateIndex;
    private string prevTickState;

    int currentFrame;
    int tickCounter;
    bool endEventFired;


    void Start()
    {
        if (usingCanvasImage)
        {
            image = GetComponent<Image>();
        }
        else
        {
            spriteRen = GetComponent<SpriteRenderer>();
        }
        
        foreach (GenericAnimation animation in animationsList)
        {
            // Ticks are FixedUpdate steps. With fixedDeltaTime 0.02 and speed 10, ticksPerFrame is
            // 1 / 0.2 = 5. A speed of 0 gives infinity, so the frame never advances.
            animation.ticksPerFrame = 1f / (Time.fixedDeltaTime * animation.speed);
        }
    }


    public void ChangeAnimationSpeed(float newSpeed)
    {
        // Only ticksPerFrame changes, not speed. RestartAnimation or a state change recomputes it
        // from speed and drops this value.
        animationsList[stateIndex].ticksPerFrame = 1f / (Time.fixedDeltaTime * newSpeed);
    }

    public void ChangeAnimation(string newState)
    {
        state = newState;
        RestartAnimation();
    }

    public void RestartAnimation()
    {
        tickCounter = 0;
        currentFrame = 0;
        endEventFired = false;
        animationsList[stateIndex].ticksPerFrame = 1f / (Time.fixedDeltaTime * animationsList[stateIndex].speed);
    }

    void FixedUpdate()
    {
       
        // A state change is caught by comparing with the previous tick. The counters reset before
        // this tick's sprite is chosen.
        if (prevTickState != state)
        {
            tickCounter = 0;
            currentFrame = 0;
            endEventFired = false;
            animationsList[stateIndex].ticksPerFrame = 1f / (Time.fixedDeltaTime * animationsList[stateIndex].speed);
        }

        // Animations are looked up by name. With no match, stateIndex keeps its last value. With
        // duplicate names, the last match wins.
        for (int i = 0; i < animationsList.Length; i++)
        {

            if (animationsList[i].name == state)
            {
                stateIndex = i;

                if (usingCanvasImage)
                {
                    image.sprite = animationsList[i].spritesAnim[currentFrame];
                }
                else
                {
                    spriteRen.sprite = animationsList[i].spritesAnim[currentFrame];
                }
               

            }
        }

        // The reset tick also counts, so with ticksPerFrame 5 the sprite changes on every sixth
        // FixedUpdate.
        if (tickCounter < animationsList[stateIndex].ticksPerFrame)
        {
            tickCounter++;
        }
        else
        {
            tickCounter = 0;
            if (currentFrame < animationsList[stateIndex].spritesAnim.Length - 1)
            {
                currentFrame++;
            }
            else
            {
                // Looping animations fire the end event at every cycle end. One-shot animations
                // fire it once and then hold the last sprite.
                if (animationsList[stateIndex].loop || !endEventFired)
                {
                    endEventFired = true;
                    animationsList[stateIndex].endAnimationEvent.Invoke();
                }

                if (animationsList[stateIndex].loop)
                    currentFrame = 0;
            }
        }

        prevTickState = state;
    }
}
