/*
 * Pairs a device's display name with its DirectMidi port info, and uses the name as the object's
 * text form.
 */
using DirectMidi;

namespace Branetor.Midi {
    public class DeviceInfo {
        public string Name {
            get {
                return this.name;
            } set {
                this.name = value;
            }
        } private string name;

        public INFOPORT PortInfo {
            get {
                return this.portInfo;
            } set {
                this.portInfo = value;
            }
        } private INFOPORT portInfo;

        // Methods
        public override string ToString() {
            // Gives the bare name, which is null until Name is set.
            return Name;
        }
    }
}
