/*
 * A placeholder object of type Dummy. Its interaction ends immediately with no effect, returning
 * it to the player-near state.
 */
namespace RolePlaying {
    public class DummyObject : GameObject {

        public DummyObject()
        {
            this.type = GameObjectType.Dummy;

            LoadContent(level.Content);     // force object to allocate its used contents

        }

        public override void StartedInteraction(Level level) {
            OnStopInteract();
        }

        public override void StoppedInteraction(Level level) {
        }
    }
}
