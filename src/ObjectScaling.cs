using UnityEngine;



/// <summary>
/// Es una clase que es un Struct, pero al que le colocamos <i>Serializeable</i> en su <b>inspector</b>, para poder guardar y modificar
/// en runtime sus informaciones, con el objetivo de modificar su comportamiento de escalamiento.
/// <para>En este caso, cuando queremos que un objeto tenga una seria de escalamientos de movimiento pre-cargadas, ponemos como
/// hacer para llegar a cada escalameinto, correspondiendose cada escalamiento con una <b>velocidad</b> y un tipo de mov.
///</para>
/// </summary>
[System.Serializable]
public class ObjectScales
{
    /// <summary>
    /// Factor de multiplicacion de la velocidad.
    /// </summary>
    public float speed = 1;

    /// <summary>
    /// Escala a la que va a llegar.
    /// </summary>
    public Vector3 finalScale;

    /// <summary>
    /// Delay entre el arrivo a este escalamiento y el inicio el hacia la siguiente lista.
    /// </summary>
    public float delay = 2f;

    /// <summary>
    /// Si esta habilitado, este objeto se teletrasportara a este escalamiento en vez de ir por efecto del update.
    /// </summary>
    public bool warpToThisScale = false;

    [Space(10)]
    /// <summary>
    /// El tipo de interpolacion que se va a aplicar.
    /// </summary>
    public EasingType easingType;

    /// <summary>
    /// El tipo de easing curve que va a tomar el escalamiento.
    /// </summary>
    public EasingProperty easingProperty;
}

/// <summary>
/// Es un componente para hacer que un objeto vaya cambiando de escala a traves de una o mas escalas, con un estilo de interpolacion y una velocidad.
/// </summary>
public class ObjectScaling : MonoBehaviour
{
    /// <summary>
    /// When false, each reached scale holds until MoveToNextPoint or MoveToPoint is called.
    /// </summary>
    public bool autoGoToNextPoint = true;

    public TransformType transformType;

    [Space(10)]
    /// <summary>
    /// La lista de Escalamientos de objeto.
    /// </summary>
    public ObjectScales[] objectScales;

    /// <summary>
    /// El multiplicador de velocidad del objeto.
    /// </summary>
    float realSpeed = 1;

    /// <summary>
    /// Indice para saber cual es el escalemaineto de <b>objectScales</b> que estamos ocupando actualmente.
    /// </summary>
    int actualPosition;

    /// <summary>
    /// Indica si se lleve el conteo de llegada para pasar a la siguiente posicion.
    /// </summary>
    float startCounter;

    /// <summary>
    /// La distancia en donde se empieza el escalamiento rumbo a la siguiente escala. Necesitamos guardarla para poder hacer los calculos de funciones easing.
    /// </summary>
    float startDistance;

    /// <summary>
    /// El tiempo en el que se empieza el escalamiento rumbo a la siguiente escala, para poder calcular la velocidad.
    /// </summary>
    float startTime;

    /// <summary>
    /// La distancia en el tiempo del escalamiento, usado como auxiliar en la funcion de escalamiento.
    /// </summary>
    float distCovered;

    /// <summary>
    /// Un factor para saber cuanto porcentaje lleva del escalamiento recorrido, usado como auxiliar en la funcion de movimiento.
    /// </summary>
    float fracJourney;

    /// <summary>
    /// Posicion en X despues de haber pasado las operaciones con el easing type, usado como auxiliar en la funcion de escalamiento.
    /// </summary>
    float xPos;

    /// <summary>
    /// Posicion en Y despues de haber pasado las operaciones con el easing type, usado como auxiliar en la funcion de escalamiento.
    /// </summary>
    float yPos;

    /// <summary>
    /// Posicion en Z despues de haber pasado las operaciones con el easing type, usado como auxiliar en la funcion de escalamiento.
    /// </summary>
    float zPos;

    /// <summary>
    /// Booleano que nos indica si estamos en la posicion final o no.
    /// </summary>
    bool finalScale;

    /// <summary>
    /// La escala desde la que empieza el escalamiento actual.
    /// </summary>
    Vector3 startScale;

    Transform myTransform;

    RectTransform myRectTransform;

    /// <summary> 
    /// Delegado para colocar una funcion que se ejecute cuando se termina 
    /// el escalamiento en el escalamiento actual. Util para hacer secuencias,
    /// para este delegado es necesario usar una instancia de ObjectScaling de forma explicita.
    /// </summary>
    public delegate void FinalPosition(int actualPoint);
    /// <summary>
    /// Raised once per arrival, with the index of the scale just reached.
    /// </summary>
    public event FinalPosition OnFinalPosition;

    void OnEnable()
    {
        // Awake runs again on every enable, so each enable restarts from the first scale. On first
        // activation Unity also calls Awake, so it runs twice.
        Awake();
    }


    public void Awake()
    {
        if (transformType == TransformType.Transform)
        {
            myTransform = transform;
        }
        else if (transformType == TransformType.RectTransform)
        {
            myRectTransform = GetComponent<RectTransform>();

        }
        // MoveToPoint(0) sets the index to -1, which MoveToNextPoint then increments to 0.
        // objectScales needs at least one entry.
        MoveToPoint(0);
    }

    public void Update()
    {


        // After arrival the eased values stop updating and keep their last values.
        if (!finalScale)
        {
            distCovered = (Time.time - startTime) * realSpeed;
            fracJourney = Mathf.Clamp01(distCovered / startDistance);
            xPos = HandleEasing(startScale.x, objectScales[actualPosition].finalScale.x, fracJourney);
            yPos = HandleEasing(startScale.y, objectScales[actualPosition].finalScale.y, fracJourney);
            // All three axes are eased, so z is interpolated like x and y.
            zPos = HandleEasing(startScale.z, objectScales[actualPosition].finalScale.z, fracJourney);
        }

        if (transformType == TransformType.Transform)
        {
           
            // Unity's Vector3 inequality is approximate, so arrival comes once every axis is
            // within a tiny tolerance of finalScale. A scale already at the target arrives on its
            // first Update without interpolating.
            if (myTransform.localScale != objectScales[actualPosition].finalScale)
            {
                if (!objectScales[actualPosition].warpToThisScale)
                {
                    myTransform.localScale = new Vector3(xPos, yPos, zPos);
                }
                else
                {
                    // A warp writes finalScale exactly, so the next frame reports arrival.
                    myTransform.localScale = objectScales[actualPosition].finalScale;
                }
            }
            else if (finalScale == false)
            {
                // The flag makes this block run once per segment, and startCounter starts the
                // delay count.
                finalScale = true;
                startCounter = Time.time;
                if (OnFinalPosition != null)
                {
                    OnFinalPosition(actualPosition);
                }
            }


        }
        else if (transformType == TransformType.RectTransform)
        {
            if (myRectTransform == null)
            {
                myRectTransform = GetComponent<RectTransform>();
            }

            if (myRectTransform.localScale != objectScales[actualPosition].finalScale)
            {
                if (!objectScales[actualPosition].warpToThisScale)
                {
                    myRectTransform.localScale = new Vector3(xPos, yPos, zPos);
                }
                else
                {
                    myRectTransform.localScale = objectScales[actualPosition].finalScale;
                }
            }
            else if (finalScale == false)
            {
                finalScale = true;
                startCounter = Time.time;
                if (OnFinalPosition != null)
                {
                    OnFinalPosition(actualPosition);
                }
            }
        }




        if ((finalScale == true) && (autoGoToNextPoint == true))
        {
            // delay is in seconds and may be fractional, measured from the arrival time in
            // startCounter.
            if (Time.time - startCounter >= objectScales[actualPosition].delay)
            {
                MoveToNextPoint();
            }
        }


    }

    /// <summary>
    /// Agrega le scala, velocidad y tipos de mov. de inmediato al inspector
    /// para poder editarlos, geniales para crear rutas de forma rapida.
    /// </summary>
    public void AddCurrentPosition()
    {
        // A null list is treated as empty, so the first call creates a one-entry list.
        if (objectScales == null)
        {
            objectScales = new ObjectScales[0];
        }

        // Arrays cannot grow, so the entries are copied into a new array one longer, with the
        // captured scale placed last.
        ObjectScales[] tempObjectScales = new ObjectScales[objectScales.Length + 1];
        for (int i = 0; i < objectScales.Length; i++)
        {
            tempObjectScales[i] = objectScales[i];

        }

        ObjectScales newObjScales = new ObjectScales();

        if (transformType == TransformType.Transform)
        {
            newObjScales.finalScale = transform.localScale;
        }
        else if (transformType == TransformType.RectTransform)
        {
            newObjScales.finalScale = GetComponent<RectTransform>().localScale;
        }

        // The new entry inherits speed and easing from the last one. Its delay and warp keep their
        // defaults of 2 and false.
        if (objectScales.Length > 0)
        {
            newObjScales.speed = objectScales[objectScales.Length - 1].speed;
            newObjScales.easingType = objectScales[objectScales.Length - 1].easingType;
            newObjScales.easingProperty = objectScales[objectScales.Length - 1].easingProperty;
        }


        tempObjectScales[tempObjectScales.Length - 1] = newObjScales;
        objectScales = tempObjectScales;
    }

    /// <summary>
    /// Permite ir a la siguiente escala en el sistema, tomando en cuenta la velocidad, tipos de movimiento, etc.
    /// </summary>
    public void MoveToNextPoint()
    {

        finalScale = false;
        startTime = Time.time;


        // Past the last scale the index wraps to 0, so the sequence loops.
        if (actualPosition < (objectScales.Length-1))
        {
            actualPosition++;
        }
        else
        {
            actualPosition = 0;
        }


        if (transformType == TransformType.Transform)
        {
            if(myTransform == null)
            {
                myTransform = transform;
            }

            startDistance = Vector3.Distance(myTransform.localScale, objectScales[actualPosition].finalScale);
            startScale = myTransform.localScale;

            // Dividing by 5 makes a step take 5 / speed seconds whatever the scale change. Speed 1
            // takes 5 s and speed 2.5 takes 2 s.
            if (startDistance < objectScales[actualPosition].speed)
            {
                realSpeed = (Mathf.Abs(objectScales[actualPosition].speed * startDistance)) / 5f;
            }
            else
            {
                realSpeed = ((objectScales[actualPosition].speed * startDistance)) / 5f;
            }

        }
        else if (transformType == TransformType.RectTransform)
        {
            if (myRectTransform == null)
            {
                myRectTransform = GetComponent<RectTransform>();
            }

            startDistance = Vector3.Distance(myRectTransform.localScale, objectScales[actualPosition].finalScale);
            startScale = myRectTransform.localScale;

            if (startDistance < objectScales[actualPosition].speed)
            {
                realSpeed = (Mathf.Abs(objectScales[actualPosition].speed * startDistance)) / 5f;
            }
            else
            {
                realSpeed = ((objectScales[actualPosition].speed * startDistance)) / 5f;
            }
        }



    }

    /// <summary>
    /// Funcion que se uso internamente para aplicar las diversas funciones easing por si fuera necesario aplicarla a
    /// otras cosas como rotacion o scale, hay que agregarle mayor parametrizacion.
    /// </summary>
    /// <param name="_start">La posicion inicial del escalamiento.</param>
    /// <param name="_final">La posicion final del escalamiento.</param>
    /// <param name="_t">El progreso de tiempo de recorrido del escalamiento.</param>
    public float HandleEasing(float _start, float _final, float _t)
    {
        // Returns 0 when no branch matches the current easing type and property.
        float _xPos = 0;

        // Easing comes from the current entry. Linear and Spring ignore easingProperty.
        if (objectScales[actualPosition].easingType == EasingType.None)
        {
            _xPos = EasingFunction.Linear(_start, _final, _t);
        }
        else if (objectScales[actualPosition].easingType == EasingType.Spring)
        {
            _xPos = EasingFunction.Spring(_start, _final, _t);
        }

        else if (objectScales[actualPosition].easingType == EasingType.Cuadratic)
        {
            if (objectScales[actualPosition].easingProperty == EasingProperty.InOut)
            {
                _xPos = EasingFunction.EaseInOutQuad(_start, _final, _t);
            }
            else if (objectScales[actualPosition].easingProperty == EasingProperty.In)
            {
                _xPos = EasingFunction.EaseInQuad(_start, _final, _t);
            }
            else if (objectScales[actualPosition].easingProperty == EasingProperty.Out)
            {
                _xPos = EasingFunction.EaseOutQuad(_start, _final, _t);
            }
        }

        else if (objectScales[actualPosition].easingType == EasingType.Elastic)
        {
            if (objectScales[actualPosition].easingProperty == EasingProperty.InOut)
            {
                _xPos = EasingFunction.EaseInOutElastic(_start, _final, _t);
            }
            else if (objectScales[actualPosition].easingProperty == EasingProperty.In)
            {
                _xPos = EasingFunction.EaseInElastic(_start, _final, _t);
            }
            else if (objectScales[actualPosition].easingProperty == EasingProperty.Out)
            {
                _xPos = EasingFunction.EaseOutElastic(_start, _final, _t);
            }
        }

        else if (objectScales[actualPosition].easingType == EasingType.Bounce)
        {
            if (objectScales[actualPosition].easingProperty == EasingProperty.InOut)
            {
                _xPos = EasingFunction.EaseInOutBounce(_start, _final, _t);
            }
            else if (objectScales[actualPosition].easingProperty == EasingProperty.In)
            {
                _xPos = EasingFunction.EaseInBounce(_start, _final, _t);
            }
            else if (objectScales[actualPosition].easingProperty == EasingProperty.Out)
            {
                _xPos = EasingFunction.EaseOutBounce(_start, _final, _t);
            }
        }

        else if (objectScales[actualPosition].easingType == EasingType.Back)
        {
            if (objectScales[actualPosition].easingProperty == EasingProperty.InOut)
            {
                _xPos = EasingFunction.EaseInOutBack(_start, _final, _t);
            }
            else if (objectScales[actualPosition].easingProperty == EasingProperty.In)
            {
                _xPos = EasingFunction.EaseInBack(_start, _final, _t);
            }
            else if (objectScales[actualPosition].easingProperty == EasingProperty.Out)
            {
                _xPos = EasingFunction.EaseOutBack(_start, _final, _t);
            }
        }

        return _xPos;
    }

    /// <summary>
    /// Hace que el objeto vaya hacia la escala indicada de la lista.
    /// </summary>
    /// <param name="_point">El indice de la escala de destino.</param>
    public void MoveToPoint(int _point)
    {
        // The index is set one below the target because MoveToNextPoint increments first. Any
        // _point at or past the list length wraps to 0, and _point must not be negative.
        actualPosition = _point - 1;
        MoveToNextPoint();
    }
}
