using UnityEngine;



/// <summary>
/// Es una clase que es un Struct, pero al que le colocamos <i>Serializeable</i> en su <b>inspector</b>, para poder guardar y modificar
/// en runtime sus informaciones, con el objetivo de modificar su comportamiento de posicion.
/// <para>En este caso, cuando queremos que un objeto tenga una seria de posiciones de movimiento pre-cargadas, ponemos como
/// hacer para llegar a cada posicion, correspondiendose cada posicion con una <b>velocidad</b> y un tipo de mov.
///</para>
/// </summary>
[System.Serializable]
public class ObjectPosition
{
    /// <summary>
    /// Factor de multiplicacion de la velocidad.
    /// </summary>
    public float speed = 1;

    /// <summary>
    /// Posicion a la que va a llegar.
    /// </summary>
    public Vector3 finalPos;

    /// <summary>
    /// Delay entre el arrivo a esta posicion y el inicio el hacia la siguiente lista.
    /// </summary>
    public int delay = 2;

    /// <summary>
    /// Si esta habilitado, este objeto se teletrasportara a esta posicion en vez de ir por efecto del update.
    /// </summary>
    public bool warpToThisPosition = false;

    [Space(10)]
    /// <summary>
    /// El tipo de interpolacion que se va a aplicar.
    /// </summary>
    public EasingType easingType;

    /// <summary>
    /// El tipo de easing curve que va a tomar el movimiento.
    /// </summary>
    public EasingProperty easingProperty;
}

/// <summary>
/// Es un componente para hacer que un objeto se vaya moviendo a traves de uno o mas puntos en el espacio, con un estilo de interpolacion y una velocidad.
/// </summary>
public class ObjectMovement : MonoBehaviour
{
    public bool autoGoToNextPoint = true;

    public TransformType transformType;

    /// <summary>
    /// La referencia al lugar donde empieza en el movimiento, si es <b><i>localPosition</i></b> quiere decir que es respecto al padre del objeto,
    /// si es <b><i>globalPosition</i></b> quiere decir que es respecto al mundo.
    /// </summary>

    public PositionType positionType;

    [Space(10)]
    /// <summary>
    /// La lista de Posiciones a las cuales se movera el objeto.
    /// </summary>
    public ObjectPosition[] objectPositions;

    /// <summary>
    /// El multiplicador de velocidad del objeto.
    /// </summary>
    float realSpeed = 1;

    /// <summary>
    /// Indice para saber cual es la posicion de <b>objectPositions</b> que estamos ocupando actualmente.
    /// </summary>
    int actualPosition;

    /// <summary>
    /// Indica si se lleve el conteo de llegada para pasar a la siguiente posicion.
    /// </summary>
    float startCounter;

    /// <summary>
    /// La distancia en donde se empieza el movimiento rumbo a la siguiente posicion. Necesitamos guardarla para poder hacer los calculos de funciones easing.
    /// </summary>
    float startDistance;

    /// <summary>
    /// El tiempo en el que se empieza el movimiento rumbo a la siguiente posicion, para poder calcular la velocidad.
    /// </summary>
    float startTime;

    /// <summary>
    /// La distancia en el tiempo recorrida, usado como auxiliar en la funcion de movimiento.
    /// </summary>
    float distCovered;

    /// <summary>
    /// Un factor para saber cuanto porcentaje lleva del movimiento recorrido, usado como auxiliar en la funcion de movimiento.
    /// </summary>
    float fracJourney;

    /// <summary>
    /// Posicion en X despues de haber pasado las operaciones con el easing type, usado como auxiliar en la funcion de movimiento.
    /// </summary>
    float xPos;

    /// <summary>
    /// Posicion en Y despues de haber pasado las operaciones con el easing type, usado como auxiliar en la funcion de movimiento.
    /// </summary>
    float yPos;

    /// <summary>
    /// Booleano que nos indica si estamos en la posicion final o no.
    /// </summary>
    bool finalPosition;

    /// <summary>
    /// La posicion desde la que empieza el movimiento actual.
    /// </summary>
    Vector3 startPosition;

    Transform myTransform;

    RectTransform myRectTransform;


    /// <summary> 
    /// Delegado para colocar una funcion que se ejecute cuando se termina 
    /// el movimiento en la posicion actual. Util para hacer secuencias,
    /// para este delegado es necesario usar una instancia de ObjectMovement de forma explicita.
    /// </summary>
    public delegate void FinalPosition(int actualPoint);
    public event FinalPosition OnFinalPosition;

    void OnEnable()
    {
        Start();
    }

    public void Start()
    {

        if(transformType == TransformType.Transform) { 
            
           myTransform =  transform;

            if (positionType == PositionType.localPosition)
            {
                startDistance = Vector3.Distance(transform.localPosition, objectPositions[actualPosition].finalPos);
                startPosition = myTransform.localPosition;
            }else if(positionType == PositionType.globalPosition)
            {
                startDistance = Vector3.Distance(transform.position, objectPositions[actualPosition].finalPos);
                startPosition = myTransform.position;
            }
           

        }else if(transformType == TransformType.RectTransform)
        {
            myRectTransform = GetComponent<RectTransform>();
            startDistance = Vector3.Distance(myRectTransform.anchoredPosition3D, objectPositions[actualPosition].finalPos);
            startPosition = myRectTransform.anchoredPosition3D;
        }
        

        startTime = Time.time;
        realSpeed = transformType == TransformType.RectTransform ? objectPositions[actualPosition].speed * 40 : (objectPositions[actualPosition].speed) * (startDistance) / 5f;
    }

    public void Update()
    {
        if (!finalPosition)
        {
            distCovered = (Time.time - startTime) * realSpeed;
            fracJourney = Mathf.Clamp01(distCovered / startDistance);
            xPos = HandleEasing(startPosition.x,objectPositions[actualPosition].finalPos.x, fracJourney);
            yPos = HandleEasing(startPosition.y,objectPositions[actualPosition].finalPos.y, fracJourney);
        }

        if(transformType == TransformType.Transform)
        {
            if (positionType == PositionType.localPosition)
            {
                if ((Vector2)myTransform.localPosition != (Vector2)objectPositions[actualPosition].finalPos)
                {
                    if (!objectPositions[actualPosition].warpToThisPosition)
                    {
                        myTransform.localPosition = new Vector3(xPos, yPos, myTransform.localPosition.z);
                    }
                    else
                    {
                        myTransform.localPosition = objectPositions[actualPosition].finalPos;
                    }
                }
                else if (finalPosition == false)
                {
                    finalPosition = true;
                    startCounter = Time.time;
                    if (OnFinalPosition != null)
                    {
                        OnFinalPosition(actualPosition);
                    }
                }

            }else if (positionType == PositionType.globalPosition)
            {
                
                if (fracJourney < 1)
                {
                   
                    
                    if (!objectPositions[actualPosition].warpToThisPosition)
                    {
                        myTransform.position = new Vector3(xPos, yPos, myTransform.position.z);
                    }
                    else
                    {
                        myTransform.position = objectPositions[actualPosition].finalPos;
                    }
                }
                else if (finalPosition == false)
                {
                    
                    finalPosition = true;
                    startCounter = Time.time;
                    if (OnFinalPosition != null)
                    {
                        OnFinalPosition(actualPosition);
                    }
                }

            }

            

        }else if(transformType == TransformType.RectTransform)
        {
            if (myRectTransform == null)
            {
                myRectTransform = GetComponent<RectTransform>();
            }

            if ((Vector2)myRectTransform.anchoredPosition3D != (Vector2)objectPositions[actualPosition].finalPos)
            {
                if (!objectPositions[actualPosition].warpToThisPosition)
                {
                    myRectTransform.anchoredPosition3D = new Vector3(xPos, yPos, myRectTransform.anchoredPosition3D.z);
                }
                else
                {
                    myRectTransform.anchoredPosition3D = objectPositions[actualPosition].finalPos;
                }
            }
            else if (finalPosition == false)
            {
                finalPosition = true;
                startCounter = Time.time;
                if (OnFinalPosition != null)
                {
                    OnFinalPosition(actualPosition);
                }
            }
        }




        if ((finalPosition == true) && (autoGoToNextPoint == true))
        {
            if (Time.time - startCounter >= objectPositions[actualPosition].delay)
            {
                MoveToNextPoint();
            }
        }

        
    }

    /// <summary>
    /// Agrega la posicion, velocidad y tipos de movimiento de inmediato al inspector
    /// para poder editarlos, geniales para crear rutas de forma rapida.
    /// </summary>
    public void AddCurrentPosition()
    {
        if(objectPositions == null)
        {
            objectPositions = new ObjectPosition[0];
        }

        ObjectPosition[] objectPositions2 = new ObjectPosition[objectPositions.Length + 1];
        for (int i = 0; i < objectPositions.Length; i++)
        {
            objectPositions2[i] = objectPositions[i];

        }

        ObjectPosition newObjPosition = new ObjectPosition();
        
        if (transformType == TransformType.Transform)
        {
            if (positionType == PositionType.localPosition)
            {
                newObjPosition.finalPos = transform.localPosition;
            }
            else if (positionType == PositionType.globalPosition)
            {
                newObjPosition.finalPos = transform.position;
            }
        }else if (transformType == TransformType.RectTransform )
        {
            newObjPosition.finalPos = GetComponent<RectTransform>().anchoredPosition3D;
        }
       

        if(objectPositions.Length > 0)
        {
            newObjPosition.speed = objectPositions[objectPositions.Length - 1].speed;
            newObjPosition.easingType = objectPositions[objectPositions.Length - 1].easingType;
            newObjPosition.easingProperty = objectPositions[objectPositions.Length - 1].easingProperty;
        }
        

        objectPositions2[objectPositions2.Length - 1] = newObjPosition;
        objectPositions = objectPositions2;
    }

    /// <summary>
    /// Permite ir a la siguiente posicion en el sistema, tomando en cuenta la velocidad, tipos de movimiento, etc.
    /// </summary>
    public void MoveToNextPoint()
    {
        finalPosition = false;
        startTime = Time.time;


        if (actualPosition < (objectPositions.Length - 1))
        {
            actualPosition++;
        }
        else
        {
            actualPosition = 0;
        }


        if(transformType == TransformType.Transform)
        {
            if(myTransform == null)
            {
                myTransform = transform;
            }

            if (positionType == PositionType.localPosition)
            {
                startDistance = Vector3.Distance(myTransform.localPosition, objectPositions[actualPosition].finalPos);
                startPosition = myTransform.localPosition;
            }
            else if (positionType == PositionType.globalPosition)
            {
                startDistance = Vector3.Distance(myTransform.position, objectPositions[actualPosition].finalPos);
                startPosition = myTransform.position;
            }


            if (startDistance < objectPositions[actualPosition].speed)
            {
                realSpeed = (Mathf.Abs(objectPositions[actualPosition].speed * startDistance)) / 5f;
            }
            else
            {
                realSpeed = ((objectPositions[actualPosition].speed * startDistance)) / 5f;
            }

        }else if(transformType == TransformType.RectTransform)
        {
            if(myRectTransform == null)
            {
                myRectTransform = GetComponent<RectTransform>();
            }

            startDistance = Vector3.Distance(myRectTransform.anchoredPosition3D, objectPositions[actualPosition].finalPos);
            startPosition = myRectTransform.anchoredPosition3D;

            realSpeed = objectPositions[actualPosition].speed * 40;
        }


       
    }

    /// <summary>
    /// Funcion que se uso internamente para aplicar las diversas funciones easing por si fuera necesario aplicarla a
    /// otras cosas como rotacion o scale, hay que agregarle mayor parametrizacion.
    /// </summary>
    /// <param name="_start">La posicion inicial del movimiento.</param>
    /// <param name="_final">La posicion final del movimiento.</param>
    /// <param name="_t">El progreso de tiempo de recorrido del movimiento.</param>
    public float HandleEasing(float _start, float _final , float _t)
    {
        float _xPos = 0;

        if (objectPositions[actualPosition].easingType == EasingType.None)
        {
            _xPos = EasingFunction.Linear(_start, _final, _t);
        }
        else if (objectPositions[actualPosition].easingType == EasingType.Spring)
        {
            _xPos = EasingFunction.Spring(_start, _final, _t);
        }

        else if (objectPositions[actualPosition].easingType == EasingType.Cuadratic)
        {
            if (objectPositions[actualPosition].easingProperty == EasingProperty.InOut)
            {
                _xPos = EasingFunction.EaseInOutQuad(_start, _final, _t);
            }
            else if (objectPositions[actualPosition].easingProperty == EasingProperty.In)
            {
                _xPos = EasingFunction.EaseInQuad(_start, _final, _t);
            }
            else if (objectPositions[actualPosition].easingProperty == EasingProperty.Out)
            {
                _xPos = EasingFunction.EaseOutQuad(_start, _final, _t);
            }
        }

        else if (objectPositions[actualPosition].easingType == EasingType.Elastic)
        {
            if (objectPositions[actualPosition].easingProperty == EasingProperty.InOut)
            {
                _xPos = EasingFunction.EaseInOutElastic(_start, _final, _t);
            }
            else if (objectPositions[actualPosition].easingProperty == EasingProperty.In)
            {
                _xPos = EasingFunction.EaseInElastic(_start, _final, _t);
            }
            else if (objectPositions[actualPosition].easingProperty == EasingProperty.Out)
            {
                _xPos = EasingFunction.EaseOutElastic(_start, _final, _t);
            }
        }

        else if (objectPositions[actualPosition].easingType == EasingType.Bounce)
        {
            if (objectPositions[actualPosition].easingProperty == EasingProperty.InOut)
            {
                _xPos = EasingFunction.EaseInOutBounce(_start, _final, _t);
            }
            else if (objectPositions[actualPosition].easingProperty == EasingProperty.In)
            {
                _xPos = EasingFunction.EaseInBounce(_start, _final, _t);
            }
            else if (objectPositions[actualPosition].easingProperty == EasingProperty.Out)
            {
                _xPos = EasingFunction.EaseOutBounce(_start, _final, _t);
            }
        }

        else if (objectPositions[actualPosition].easingType == EasingType.Back)
        {
            if (objectPositions[actualPosition].easingProperty == EasingProperty.InOut)
            {
                _xPos = EasingFunction.EaseInOutBack(_start, _final, _t);
            }
            else if (objectPositions[actualPosition].easingProperty == EasingProperty.In)
            {
                _xPos = EasingFunction.EaseInBack(_start, _final, _t);
            }
            else if (objectPositions[actualPosition].easingProperty == EasingProperty.Out)
            {
                _xPos = EasingFunction.EaseOutBack(_start, _final, _t);
            }
        }

        return _xPos;
    }

    /// <summary>
    /// Hace que el objeto se mueva hacia el punto indicado de la lista.
    /// </summary>
    /// <param name="_point">El indice del punto de destino.</param>
    public void MoveToPoint(int _point)
    {
        actualPosition = _point -1;
        MoveToNextPoint();
    }
}
