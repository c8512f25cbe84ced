/*
 * Persistent attachment record holding a file name, a source string and an image, plus six
 * optional owner references, each the single-object end of its own association. AttachInfo fills
 * all of these in one call and is what decides which owner the attachment hangs on. The six owner
 * properties are independent columns, so nothing else in the class stops more than one being set
 * directly.
 */
using System;
using System.Drawing;
using DevExpress.Xpo;
using DevExpress.Xpo.Metadata;
using DevExpress.Persistent.BaseImpl;
using MilaRix.Interfaces;
using DALMERO.Module.Models.Activities;
using DALMERO.Module.Models.Calls;
using DALMERO.Module.Models.Clients;
using DALMERO.Module.Models.Incidents;
using DALMERO.Module.Models.LegalServices;
using DALMERO.Module.Models.Stays;

namespace DALMERO.Module.Models.Generic
{
    /// <summary>
    /// A document kept with a client, call, activity, stay, incident or legal service; scanned
    /// documents arrive through AttachInfo.
    /// </summary>
    public class FileAttachment : BaseObject, ISupportDocumentScanning
    {
        public FileAttachment(Session session) : base(session) { }

        public string FileName
        {
            get { return GetPropertyValue<string>("FileName"); }
            set { SetPropertyValue<string>("FileName", value); }
        }

        public string Source
        {
            get { return GetPropertyValue<string>("Source"); }
            set { SetPropertyValue<string>("Source", value); }
        }

        /// <summary>
        /// ImageValueConverter turns the Image into a storable value and back when loading, so the
        /// property reads and writes as an Image while persisting as stored data.
        /// </summary>
        [ValueConverter(typeof(ImageValueConverter))]
        public Image Image
        {
            get { return GetPropertyValue<Image>("Image"); }
            set { SetPropertyValue<Image>("Image", value); }
        }

        /// <summary>
        /// Each owner property pairs by association name with a collection on the owner type, so
        /// setting it adds this attachment to that owner's list.
        /// </summary>
        [Association("Activity-FileAttachment")]
        public Activity Activity
        {
            get { return GetPropertyValue<Activity>("Activity"); }
            set { SetPropertyValue<Activity>("Activity", value); }
        }

        [Association("Call-FileAttachment")]
        public Call Call
        {
            get { return GetPropertyValue<Call>("Call"); }
            set { SetPropertyValue<Call>("Call", value); }
        }

        [Association("GenericPerson-FileAttachment")]
        public GenericPerson GenericPerson
        {
            get { return GetPropertyValue<GenericPerson>("GenericPerson"); }
            set { SetPropertyValue<GenericPerson>("GenericPerson", value); }
        }

        [Association("Incident-FileAttachment")]
        public Incident Incident
        {
            get { return GetPropertyValue<Incident>("Incident"); }
            set { SetPropertyValue<Incident>("Incident", value); }
        }

        [Association("LegalService-FileAttachment")]
        public LegalService LegalService
        {
            get { return GetPropertyValue<LegalService>("LegalService"); }
            set { SetPropertyValue<LegalService>("LegalService", value); }
        }

        [Association("Stay-FileAttachment")]
        public Stay Stay
        {
            get { return GetPropertyValue<Stay>("Stay"); }
            set { SetPropertyValue<Stay>("Stay", value); }
        }

        /// <summary>
        /// Every owner property is assigned with an "as" cast, so exactly the one matching owner's
        /// type gets the owner and the other five become null; for example, a Call owner sets Call
        /// and clears Activity, GenericPerson, Incident, LegalService and Stay. An owner of none of
        /// these types leaves all six null, and calling it again on an existing attachment moves it
        /// off its previous owner.
        /// </summary>
        public void AttachInfo(String fileName, Image image, String source, Object owner)
        {
            FileName = fileName;
            Image = image;
            Source = source;
            Activity = owner as Activity;
            Call = owner as Call;
            GenericPerson = owner as GenericPerson;
            Incident = owner as Incident;
            LegalService = owner as LegalService;
            Stay = owner as Stay;
        }
    }
}
