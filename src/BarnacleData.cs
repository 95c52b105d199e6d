/*
 * Gives each barnacle a shell health derived from its ID, holding the creature only weakly.
 */
namespace SelraTor
{
    public class BarnacleData
    {
        private readonly System.WeakReference<Watcher.Barnacle> barnacle;

        public int shellHealth;

        public BarnacleData(Watcher.Barnacle barnacle)
        {
            this.barnacle = new System.WeakReference<Watcher.Barnacle>(barnacle);

            var barnacleID = barnacle.abstractPhysicalObject.ID.RandomSeed;
            var oldState = UnityEngine.Random.state;
            // Seeding from the ID repeats each barnacle's health; integer Range excludes 5, giving
            // 1 to 4.
            UnityEngine.Random.InitState(barnacleID);
            shellHealth = UnityEngine.Random.Range(1, 5);
            // Restoring the saved state leaves other random draws unaffected.
            UnityEngine.Random.state = oldState;
        }
    }
}
