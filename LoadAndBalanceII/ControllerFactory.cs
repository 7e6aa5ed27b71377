/*
 * Creates Controller objects of the right subtype from either an XML description or a
 * colon-separated string, and reports whether a model and version are supported. One shared
 * instance is reached through Instance. Both getController overloads pick the subtype by substring
 * match on the type text, then copy name, port and address, plus location or version, onto the
 * result.
 */
using System;
using System.Xml;
using System.Drawing;

namespace LoadAndBalanceII
{
    /// <summary>  
    ///  a singleton class that creates IZoneInfo objects  
    /// </summary>  
    sealed class ControllerFactory
    {

        private static volatile ControllerFactory instance;
        private static object syncRoot = new Object();

        private ControllerFactory() { }

        public static ControllerFactory Instance
        {
            get
            {
                // Double-checked locking: the outer test skips the lock once the instance exists,
                // and the inner test stops two threads that both saw null from creating two
                // instances; volatile keeps the published reference visible across threads.
                if (instance == null)
                {
                    lock (syncRoot)
                    {
                        if (instance == null)
                            instance = new ControllerFactory();
                    }
                }

                return instance;
            }
        }

        private Controller controllerFromString(String typeString)
        {
            
            Controller zone;

            // First match wins in this order, so text containing both "1025B" and "2182" yields
            // SZ1025B; text matching none gets a base Controller.
            if (typeString.Contains("1025B"))
                zone = new SZ1025B();
            else if (typeString.Contains("2182"))
                zone = new SZ2182();
            else if (typeString.Contains("1143B"))
                zone = new SZ1143B();
            else if (typeString.Contains("1018"))
                zone = new SZ1018();
            else
            {
                zone = new Controller();
                zone.Name = "Base Controller1";
            }
			return zone;
        }

        public Boolean IsSupported(String ControllerName, Int32 controlVersion)
        {
            // controlVersion > 2.00
            if (controlVersion < 200)
            {
                return (false);
            }

            // Example: version 250 passes the first test, but a 1025B name still returns false
            // because that model needs 300 or more; names matching no listed model return false.
            if (ControllerName.Contains("1025B"))
            {
                if (controlVersion >= 300)
                {
                    return (true);
                }
            }
            else if (ControllerName.Contains("2182"))
                return (true);
            else if (ControllerName.Contains("1143B"))
                return (true);
            else if (ControllerName.Contains("1018"))
                return (true);
            return (false);
        }

        public Controller getController(XmlNode node)
        {
            XmlNodeList nodeList;
            String type="", name="", port="", addr = "";
            int x = 0, y = 0;


            nodeList = node.ChildNodes;
            // Unknown child elements are ignored, missing ones leave empty strings or 0, and a
            // repeated element keeps its last value; a non-numeric location falls back to 0.
            foreach (XmlNode subNode in nodeList)
            {
                switch (subNode.Name)
                {
                    case "Name":
                        name = subNode.InnerText;
                        break;
                    case "SerialPort":
                        port = subNode.InnerText;
                        break;
                    case "Address":
                        addr = subNode.InnerText;
                        break;
                    case "Type":
                        type=subNode.InnerText;
                        break;
                    case "Location.X":
                        if (!Int32.TryParse(subNode.InnerText, out x))
                            x = 0;
                        break;
                    case "Location.Y":
                        if (!Int32.TryParse(subNode.InnerText, out y))
                            y = 0;
                        break;
                    default:
                        break;
                }
            }


            Controller zone = controllerFromString(type);

            zone.ControllerName = name;
            zone.PortName = port;
            zone.Address = addr;
            zone.Location = new Point(x, y);
			return zone;
        }

        public Controller getController(String csepString)
        {
            String[] segs = csepString.Split(new Char[] { ':' });

            // Expects port, address, type and version in that order. Example: "COM3:5:X1018:310"
            // gives name "X1018-3-5", version 310 and address "5"; address 26 would be stored as
            // hex "1A".
            if (segs.Length == 4)
            {
                Controller zone = controllerFromString(segs[2]);
                zone.PortName = segs[0];
				zone.ControllerName = segs[2] + "-" + segs[0].Trim(new Char[]{'C','O','M'}) + "-" + segs[1];
                // Int32.Parse throws on a non-numeric version, while a non-numeric address only
                // leaves Address unset here.
                zone.ControllerVersion = Int32.Parse(segs[3]);
                int addr;
                if (int.TryParse(segs[1], out addr))
                {
                    zone.Address = addr.ToString("X");

                }
				return zone;
            }
            else
            {
				// Any other segment count returns a base Controller without setting port, address
				// or version here.
				Controller zone = new Controller();
				zone.Name = "Base Controller2";
				return zone;
            }
        }

    }
}
