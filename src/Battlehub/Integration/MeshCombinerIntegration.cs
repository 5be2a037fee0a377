/*
 * Gives mesh-combining code two static events for outside listeners, each handed an
 * IntegrationArgs carrying the affected GameObject and Mesh. Combined is a one-way notice, while
 * BeginEditPivot lets handlers veto the edit through Cancel.
 */
using UnityEngine;

namespace Battlehub.Integration
{
    public class IntegrationArgs
    {
        public GameObject GameObject;
        public Mesh Mesh;
        public bool Cancel;

        public IntegrationArgs()
        {
        }

        public IntegrationArgs(GameObject gameObject)
        {
            GameObject = gameObject;
        }

        public IntegrationArgs(GameObject gameObject, Mesh mesh)
        {
            GameObject = gameObject;
            Mesh = mesh;
        }
    }

    public static class MeshCombinerIntegration
    {
        public static event IntegrationHandler Combined;
       
        public static event IntegrationHandler BeginEditPivot;
              
        public static void RaiseCombined(GameObject go, Mesh mesh)
        {
            if (Combined != null)
            {
                Combined(new IntegrationArgs(go, mesh));
            }
        }

        /// <summary>
        /// Every subscribed handler receives the same args object, so any one of them setting
        /// Cancel makes this return false; with no subscribers the edit goes ahead.
        /// </summary>
        public static bool RaiseBeginEditPivot(GameObject go, Mesh mesh)
        {
            if(BeginEditPivot != null)
            {
                IntegrationArgs args = new IntegrationArgs(go, mesh);
                BeginEditPivot(args);
                return !args.Cancel;
            }
            return true;
        }
    }

}
