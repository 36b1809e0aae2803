// The baby prefabs Characters/BabyBoy and Characters/BabyGirl: BabyCharacter with every clothing
// object, the thought image and the dirt sprites, and the animator whose states the activities
// play (actions on layer 0, thoughts on layer 3).
using UnityEngine;
using static Player.Build;

namespace Player
{
    public static class Characters
    {
        /// <summary>
        /// Each name here gets its own state in Controller, with Action_Default as its fourth
        /// argument.
        /// </summary>
        public static readonly string[] Actions =
            { "Action_Giggle", "Action_Splash", "Action_Chew", "Action_Eat", "Action_Kick", "Action_Slide" };

        public static void Register()
        {
            foreach (var baby in new[] { "BabyBoy", "BabyGirl" })
                Resources.Register("Characters/" + baby, () => Baby(baby));
        }

        static AnimatorController Controller()
        {
            // The two base states pass their own names as the fourth argument, while each action
            // passes Action_Default. The thought states are built last.
            var c = new AnimatorController("Baby").State("Action_Default", 2f, 0, "Action_Default").State("Action_Sleep", 2f, 0, "Action_Sleep");
            foreach (var action in Actions) c.State(action, 2f, 0, "Action_Default");
            return c.State("Thought_Idle", 1f, 3).State("Thought_Show", 0.5f, 3).State("Thought_Hide", 0.5f, 3, "Thought_Idle");
        }

        /// <summary>
        /// Builds the root with BabyCharacter, an AnimationHolder with the animator, and a Torso
        /// holding the body and every clothing piece, all 300 × 400 at its centre.
        /// </summary>
        static GameObject Baby(string name)
        {
            var root = Ui(name, null, 0, 0, 400, 600);
            var baby = root.Add<BabyCharacter>();
            var holder = Ui("AnimationHolder", root.transform, 0, 0, 400, 600);
            holder.Animator(Controller());
            var torso = Ui("Torso", holder.transform, 0, 0, 300, 400).transform;
            Ui("Body", torso, 0, 0, 300, 400).Image(name + "_Body");
            // A clothing piece's sprite is prefixed with the baby's name; for BabyGirl, Shirt uses
            // "BabyGirl_Shirt". It starts hidden unless active is passed.
            GameObject Cloth(string part, bool active = false)
            {
                var go = Ui(part, torso, 0, 0, 300, 400, active);
                go.Image(name + "_" + part);
                return go;
            }
            // The starting outfit shows the diaper, shirt, shorts and both socks, and hides the
            // flower, bib and the three onesie pieces. dieper is used as it stands.
            baby.dieper = Cloth("Diaper", true);
            baby.flower = Cloth("Flower");
            baby.bib = Cloth("Bib");
            baby.shirt = new[] { Cloth("Shirt", true) };
            baby.onesie = new[] { Cloth("Onesie"), Cloth("OnesieSleeveLeft"), Cloth("OnesieSleeveRight") };
            baby.shorts = new[] { Cloth("Shorts", true) };
            baby.socks = new[] { Cloth("SocksLeft", true), Cloth("SocksRight", true) };
            var cloud = Ui("CloudHolder", holder.transform, 200, 300, 200, 200);
            baby.thought = Ui("Thought", cloud.transform, 0, 0, 150, 150).Image();
            // Dirt comes as sprites, BabyBoy_Dirt0 to BabyBoy_Dirt2 for the boy. The thought above
            // it is an Image under CloudHolder.
            baby.dirt = new[] { Sprite(name + "_Dirt0"), Sprite(name + "_Dirt1"), Sprite(name + "_Dirt2") };
            return root;
        }
    }
}
