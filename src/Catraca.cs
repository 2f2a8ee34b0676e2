/*
 * Unity component whose only state is the public passageiroNaCatraca reference.
 */
using UnityEngine;

public class Catraca : MonoBehaviour
{

	

    public Passageiros passageiroNaCatraca;
}
