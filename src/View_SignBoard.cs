using UnityEngine;

using ION.Rule;
using ION.Share;
using ION.Simulation;


/// <summary>
/// Sign-board bubble with no added behaviour; everything is inherited from View_ChatCard.
/// </summary>
public class	View_SignBoard : View_ChatCard
{
}
