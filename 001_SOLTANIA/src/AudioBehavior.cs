/*
 * Declares an empty class; it has no fields, methods or behaviour.
 */
using UnityEngine;
using Fabric;
using ValnoVia.Core;

public class AudioBehavior
{

}
