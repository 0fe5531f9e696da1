/*
 * Declares a void delegate type that takes one integer result code.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using Vectrosity;
using LandingSimulation;

namespace LandingSimulation.Vehicles.Aeroplane
{
    public delegate void eventFligthFinish(int result_type);
}
