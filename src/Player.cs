using UnityEngine;

/// <summary>
/// The player: pulled by the closest planet, runs around it and jumps by touch, and is lost in
/// space when no planet is in reach. Screen thirds: left and right run, a touch beginning in the
/// middle jumps off the planet and, held in flight, flies on.
/// </summary>
public class Player : MonoBehaviour, ITargetable
{
    /// <summary>
    /// Fired on every hit; the HUD takes a heart off.
    /// </summary>
    public static event System.Action OnHitted;

    protected PStatus status = PStatus.FALLING;
    protected bool isInMasive = false;

    private Rigidbody body;
    private Transform planet;
    private float perdidoEnEspacioTime = 4.0f;
    private float perdidoTime = 0.0f;
    private bool muerto = false;

    // Touch state read in Update and applied in FixedUpdate
    private int correr = 0;
    private bool saltar = false;
    private bool volar = false;
    private Vector3 direccionVuelo = Vector3.up;

    protected void Start()
    {
        body = GetComponent<Rigidbody>();
        // Planets pull instead of the engine's gravity.
        body.useGravity = false;
        PlayerHud hud = Utils.PlayerHudScript;
        if (hud != null)
        {
            hud.StartTimeCount();
        }
    }

    void Update()
    {
        correr = 0;
        volar = false;
        if (muerto || Time.timeScale == 0 || Input.touchCount == 0)
        {
            return;
        }
        Touch touch = Input.GetTouch(0);
        if (touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled)
        {
            return;
        }
        float tercio = Screen.width / 3.0f;
        if (touch.position.x < tercio)
        {
            correr = -1;
        }
        else if (touch.position.x > tercio * 2)
        {
            correr = 1;
        }
        else
        {
            if (touch.phase == TouchPhase.Began)
            {
                saltar = true;
            }
            volar = true;
        }
    }

    void FixedUpdate()
    {
        if (muerto)
        {
            return;
        }
        Vector3 posicion = transform.position.IgnoreZ();
        Vector3 centro = (status == PStatus.PLANET && planet != null) ? GetInPlanetPosition() : GetClosestPlanetPosition();
        centro = centro.IgnoreZ();
        float distancia = Vector3.Distance(posicion, centro);
        bool enAlcance = distancia <= Constants.MAX_DISTANCE_GRAVITY;
        Vector3 up = transform.up;

        if (enAlcance)
        {
            perdidoTime = 0;
            if (status == PStatus.SPACE)
            {
                status = PStatus.FALLING;
            }
            up = (posicion - centro).normalized;
            transform.rotation = Utils.RotationOverPlanet(centro, posicion);
            // Stronger when nearer; GRAVITY_FORCE is a force per fixed step.
            float d = distancia * Constants.DISTANCE_MULTIPLIER;
            body.AddForce(-up * (Constants.GRAVITY_FORCE * Time.deltaTime / (d * d)));
        }
        else if (isInMasive)
        {
            // A massive planet's centre lies far off; it holds the player with its surface gravity.
            body.AddForce((centro - posicion).normalized * (Constants.GRAVITY_FORCE_PLANET * Time.deltaTime));
        }
        else if (status.IsFlying())
        {
            status = PStatus.SPACE;
            perdidoTime += Time.deltaTime;
            if (perdidoTime > perdidoEnEspacioTime)
            {
                Muerte();
                return;
            }
        }

        Vector3 derecha = Vector3.Cross(up, Vector3.forward);
        float tangencial = Vector3.Dot(body.velocity, derecha);
        if (correr != 0)
        {
            if (tangencial * correr < Constants.GetMaxVelocityAcelerate(isInMasive))
            {
                body.AddForce(derecha * (correr * Constants.GetMovementForce(isInMasive) * Time.deltaTime));
            }
        }
        else if (enAlcance && status == PStatus.PLANET)
        {
            // The atmosphere stops it once the touch ends.
            body.AddForce(-derecha * (tangencial * Constants.ATM_FRICTION_COEF));
        }

        if (saltar && status == PStatus.PLANET)
        {
            body.AddForce(up * Constants.GetJumpForce(isInMasive), ForceMode.Impulse);
            status = PStatus.JUMPING;
            direccionVuelo = up;
        }
        saltar = false;
        // A held touch carries the jump on.
        if (volar && status.IsFlying())
        {
            body.AddForce(direccionVuelo * Constants.GetFlyForce(isInMasive));
        }

        float max = Constants.GetMaxVelocity(status, isInMasive);
        if (body.velocity.magnitude > max)
        {
            body.velocity = body.velocity.normalized * max;
        }
    }

    protected virtual void OnCollisionEnter(Collision collision)
    {
        if (collision.gameObject.CompareTag(Tag.PLANET))
        {
            planet = collision.transform;
            status = PStatus.PLANET;
        }
    }

    /// <summary>
    /// Its planet's centre, null while it has none.
    /// </summary>
    public Vector3? GetPlanet()
    {
        if (planet == null)
        {
            return null;
        }
        return GetInPlanetPosition();
    }

    protected virtual Vector3 GetInPlanetPosition()
    {
        return planet.position;
    }

    /// <summary>
    /// With no planet at all, a point out of reach, so it is lost in space.
    /// </summary>
    protected virtual Vector3 GetClosestPlanetPosition()
    {
        Transform closest = transform.GetClosestPlanet();
        if (closest == null)
        {
            return transform.position + Vector3.up * 1000.0f;
        }
        return closest.position;
    }

    public virtual Vector3 GetTarget()
    {
        return transform.position;
    }

    public PStatus GetStatus()
    {
        return status;
    }

    public void SetPerdidoEnEspacioTime(float time)
    {
        perdidoEnEspacioTime = time;
    }

    /// <summary>
    /// Invoked by name after the platformer's roll.
    /// </summary>
    void Land()
    {
        status = PStatus.PLANET;
    }

    /// <summary>
    /// A hit: the HUD takes a heart and the player is thrown off.
    /// </summary>
    public void KillP()
    {
        if (muerto)
        {
            return;
        }
        if (OnHitted != null)
        {
            OnHitted();
        }
        if (muerto)
        {
            return;
        }
        body.AddForce(transform.up * Constants.HIT_IMPULSE, ForceMode.Impulse);
        if (status == PStatus.PLANET)
        {
            status = PStatus.JUMPING;
        }
    }

    /// <summary>
    /// Receiver of the Kill message (Spore).
    /// </summary>
    void Kill()
    {
        KillP();
    }

    /// <summary>
    /// Its planet was destroyed: it floats until another planet pulls it.
    /// </summary>
    public void Catacroquer()
    {
        planet = null;
        status = PStatus.SPACE;
    }

    /// <summary>
    /// Death, once: counted, an explosion, the player hidden and the level reloaded shortly after.
    /// </summary>
    public void Muerte()
    {
        if (muerto)
        {
            return;
        }
        muerto = true;
        GameData.DieInc();
        VisualUtils.CreateExplosion("ExplosionCruzRoja", transform.position);
        foreach (Renderer r in GetComponentsInChildren<Renderer>())
        {
            r.enabled = false;
        }
        body.velocity = Vector3.zero;
        body.isKinematic = true;
        PlayerHud hud = Utils.PlayerHudScript;
        if (hud != null)
        {
            hud.Invoke("ReloadLevel", 1.5f);
        }
        else
        {
            Invoke("ReloadLevel", 1.5f);
        }
    }

    void ReloadLevel()
    {
        LevelConfig.ReloadLevel();
    }
}
