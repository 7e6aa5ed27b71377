/*
 * Holds an element name and inner XML and composes the outer XML string from them. OuterXml is
 * built only in the two-argument constructor, so changing InnerXml afterwards leaves it as it was.
 */
using System;
using System.Xml;

namespace LoadAndBalanceII
{
    class XmlFragment
    {
        string elementName;
        string outerXml;
        string innerXml;


        public XmlFragment()
        {
        }


        public XmlFragment(string name, string innerXML)
        {

            this.elementName = name;
            this.innerXml = innerXML;
            // For name "a" and inner "x", this gives "<a>", CRLF, "x", CRLF, "</a>".
            this.outerXml = "<" + elementName + ">\r\n" +
                innerXml + "\r\n" +
                "</" + elementName + ">";

        }


        public XmlFragment(string outerXML)
        {


        }


        public String Name
        { get { return elementName; } }


        public String InnerXml
        { get { return innerXml; } set { innerXml = value; } }

        public String OuterXml
        {
            get
            {
                return outerXml;
            }
        }

        public XmlNodeType NodeType
        {
            // The node type is always reported as Element, whatever the content.
            get { return XmlNodeType.Element; }
        }



        public void  WriteContentTo(XmlWriter w)
        {

        }
    }
}
