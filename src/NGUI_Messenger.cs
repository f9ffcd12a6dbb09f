using ION.Core;
using UnityEngine;
