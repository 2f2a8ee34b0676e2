// Stand-ins for parts of the game's bus and map scenes that this code does not hold (vehicle
// physics, the bus's controls and doors, the passengers): nothing here calls their members, so
// each is an empty component.
using UnityEngine;

namespace EVP
{
    public class VehicleAudioCyvevia : MonoBehaviour { }
    public class VehicleController : MonoBehaviour { }
    public class VehicleStandardInputCyvevia : MonoBehaviour { }
}

namespace Cyvevia
{
    public class CYVEVIAControlesBus : MonoBehaviour { }
}

public class CYVEVIACtrlPortasPeds : MonoBehaviour { }

public class Passageiros : MonoBehaviour { }
