namespace ZALLAFEN.Intranet.App.BL.Constant {
    /// <summary>
    /// Classe per guardar els misatges de l'aplicació
    /// </summary>
    public class Messages {
        /// <summary>
        /// Missatge de cal informar el correu o el telèfon mòbil
        /// </summary>
        public const string CAL_INFORMAR_CORREU_O_MOVIL = "Cal informar el correu o el telèfon mòbil";

        /// <summary>
        /// Missatge de no es un correu vàlid
        /// </summary>
        public const string CORREU_NO_VALID = "No és un correu vàlid";

        /// <summary>
        /// Missatge de no es un telèfon mòbil vàlid
        /// </summary>
        public const string MOVIL_NO_VALID = "No és un telèfon mòbil vàlid";

        /// <summary>
        /// Missatge de no es un correu corporatiu.
        /// </summary>
        public const string CORREU_CORPORATIU = "Els correus corportatius no són vàlids";

        /// <summary>
        /// Missatge d'error de connexió amb el servidor
        /// </summary>
        public const string ERROR_CONNEXIO = "No s'ha pogut connectar al servidor";

        /// <summary>
        /// Missatge d'error de recuperar les dades
        /// </summary>
        public const string ERROR_RECUPERAR_DADES = "No s'ha pogut recuperar les dades";

        /// <summary>
        /// Missatge d'error usuari o password incorrectes
        /// </summary>
        public const string ERROR_USUSARI_PASSWORD = "Usuari o contrasenya incorrectes";

        /// <summary>
        /// Missatge d'error usuari o password buits
        /// </summary>
        public const string ERROR_EMPTY_USUSARI_PASSWORD = "Cal introduir un usuari i un contrasenya per accedir a l'aplicació";


        /// <summary>
        /// Missatge de no hi ha internet
        /// </summary>
        public const string ERROR_NO_INTERNET = "Dispositiu sense connexió a internet";

        /// <summary>
        /// Missatge d'error de adjuntar document
        /// </summary>
        public const string ERROR_ADJUNTAR_DOCUMENT = "No s'ha pogut adjuntar el document";

        /// <summary>
        /// Missatge d'error de adjuntar document mèdic
        /// </summary>
        public const string ERROR_ADJUNTAR_DOCUMENT_MEDIC = "No s'ha pogut adjuntar el document mèdic";

        /// <summary>
        /// Missatge d'error d'engegar la càmara
        /// </summary>
        public const string ERROR_FER_FOTO = "No s'ha pogut engegar la càmara";

        /// <summary>
        /// Missatge d'error de no s'ha seleccionat el tipus de sol·licitud
        /// </summary>
        public const string ERROR_NO_SOLICITUD = "No s'ha seleccionat cap tipus de sol·licitud";

        /// <summary>
        /// Missatge d'error de no s'ha informat el motiu de la sol·licitud
        /// </summary>
        public const string ERROR_NO_OBSERVACIONS = "No s'han introduït un motiu de la sol·licitud";

        /// <summary>
        /// Missatge d'error de no s'ha seleccionat cap tipus de permís
        /// </summary>
        public const string ERROR_NO_TIPUS_PERMIS = "No s'ha seleccionat cap tipus de permís";

        /// <summary>
        /// Missatge d'error de no s'ha seleccionat cap tipus de passi
        /// </summary>
        public const string ERROR_NO_TIPUS_PASSI = "No s'ha seleccionat cap tipus de passi";

        /// <summary>
        /// Missatge d'error de no s'ha seleccionat cap tipus de justificant
        /// </summary>
        public const string ERROR_NO_TIPUS_JUSTIFICANT = "No s'ha seleccionat cap tipus de justificant";

        /// <summary>
        /// Missatge d'error de no s'ha informat un numero de mobil
        /// </summary>
        public const string ERROR_MOBIL = "El telèfon mòbil introduït no és vàlid";

        /// <summary>
        /// Missatge d'error de no s'ha guardat el tràmit
        /// </summary>
        public const string ERROR_GUARDAR_TRAMIT = "No s'ha pogut guardar el tràmit";

        /// <summary>
        /// Missatge d'error de no s'ha seleccionat cap quantitat
        /// </summary>
        public const string ERROR_NO_QUANTITAT = "No s'ha seleccionat cap quantitat";

        /// <summary>
        /// Missatge d'error de no s'ha seleccionat cap data
        /// </summary>
        public const string ERROR_NO_DATA = "No s'ha seleccionat cap data";

        /// <summary>
        /// Missatge d'error de no s'ha pogut marcar entrada
        /// </summary>
        public const string ERROR_MARCAR_ENTRADA = "No s'ha pogut marcar entrada";


        /// <summary>
        /// Missatge d'error de no s'ha pogut marcar sortida
        /// </summary>
        public const string ERROR_MARCAR_SORTIDA = "No s'ha pogut marcar sortida";

        /// <summary>
        /// Missatge d'error de no es pot obrir els fitxers del dispositiu
        /// </summary>
        public const string ERROR_ACCES_FITXERS = "No es pot accedir als fitxers del dispositiu";

        /// <summary>
        /// Missatge d'error de no es pot obrir l'enllaç del correu corporatiu.
        /// </summary>
        public const string ERROR_CORREU_CORPORATIU = "No es pot obrir el correu corporatiu";

        /// <summary>
        /// Missatge d'error de no es pot obrir l'enllaç del JAT
        /// </summary>
        public const string ERROR_JOC_AL_TEU_COSTAT = "No es pot obrir el Joc Al Teu Costat";

        /// <summary>
        /// Missatge d'error de no es pot obrir l'enllaç del Pla d'Accessos
        /// </summary>
        public const string ERROR_PLA_ACCESSOS = "No es pot obrir el Pla d'Accessos";

        /// <summary>
        /// Missatge d'error de no hi ha un tipus de treball seleccionat.
        /// </summary>
        public const string ERROR_SELECCIONAR_TIPUSTREBALL = "Ha de seleccionar un tipus de treball abans de poder fer un marcatge.";

        /// <summary>
        /// The UPDATE message
        /// </summary>
        public const string NEW_VERSION_AVAILABLE = "Hi ha una nova versió de l'app.";

        /// <summary>
        /// Missatge d'error de no es pot guardar la configuració
        /// </summary>
        public const string ERROR_GUARDAR_CONFIGURACIO = "No s'ha pogut guardar la configuració";

        /// <summary>
        /// Missatge de guardar la configuració correctament
        /// </summary>
        public const string OK_GUARDAR_CONFIGURACIO = "La configuració s'ha guardat correctament";

        /// <summary>
        /// Missatge de canviar la contrasenya correctament
        /// </summary>
        public const string OK_SET_PASSWORD = "S'ha canviat la contrasenya.";

        /// <summary>
        /// Missatge d'error de no s'ha generat una nova contrasenya.
        /// </summary>
        public const string ERROR_RECOVER_PASSWORD = "No s'ha pogut generar una nova contrasenya.";

        /// <summary>
        /// Missatge d'error de no s'ha generat un pin de recuperació de contrasenya.
        /// </summary>
        public const string ERROR_SEND_PIN = "No s'ha pogut generar un pin de recuperació de contrasenya.";

        /// <summary>
        /// Missatge d'error de no s'ha canviat la contrasenya.
        /// </summary>
        public const string ERROR_SET_PASSWORD = "No s'ha pogut canviar la contrasenya.";

        /// <summary>
        /// Missatge d'error de contrasenya buida.
        /// </summary>
        public const string ERROR_EMPTY_PASSWORD = "La contrasenya no pot estar buida";

        /// <summary>
        /// Missatge d'error de contrasenya incorrecta.
        /// </summary>
        public const string ERROR_REPEAT_PASSWORD_NOT_MATCH = "La contrasenya i la repetició de contrasenya són diferents";

        /// <summary>
        /// Missatge de la petició de tramit guardada correctament
        /// </summary>
        public const string OK_TRAMIT = "La petició de tramit s'ha guardat correctament.";

        /// <summary>
        /// Missatge d'error de petició de tramit.
        /// </summary>
        public const string ERROR_TRAMIT = "No s'ha pogut guardar la petició de tramit.";

        /// <summary>
        /// Missatge d'error d'adjuntar la foto.
        /// </summary>
        public const string ERROR_FOTO = "No s'ha pogut adjuntar la foto.";

        /// <summary>
        /// Missatge d'error de descarregar la foto d'iCloud no habilitat.
        /// </summary>
        public const string ERROR_ICLOUD = "No hi ha iCloud o està deshabilitat.";

        /// <summary>
        /// Missatge d'error de la data inicial per la conciliació.
        /// </summary>
        public const string ERROR_CONCILIACIO_DIESINICI = "La data d'inici ha de ser com a mínim {0} dies més gran que la data de petició.";

        /// <summary>
        /// Missatge d'error de la data inicial més gran que la final per la conciliació.
        /// </summary>
        public const string ERROR_CONCILIACIO_DIESINICIFI = "La data d'inici no pot ser més gran que la data de fi.";

        /// <summary>
        /// Missatge d'error de data null
        /// </summary>
        public const string ERROR_CONCILIACIO_DATA = "S'ha d'informar la data {0}.";

        /// <summary>
        /// Missatge d'error de la data per la conciliació
        /// </summary>
        public const string ERROR_CONCILIACIO_DATAFI = "La data d'inici ha de ser com a mínim {0} dies més gran que la data de petició.";

        /// <summary>
        /// Missatge informatiu de s'ha de seleccinoar un mes i un any per la nomina de treballs no presencials
        /// </summary>
        public const string ERROR_ANY_MES_TREBALLNOPRESENCIAL = "Ha de seleccionar un any i un mes per tal de descarregar el document.";

        /// <summary>
        /// Missatge de marcar les notificacions com a llegides
        /// </summary>
        public const string ERROR_LLEGIR_NOTIFICACIONS = "No s'ha pogut marcar les notificacions com a llegides";

        /// <summary>
        /// Missatge d'esborrar les notificacions
        /// </summary>
        public const string ERROR_ESBORRAR_NOTIFICACIONS = "No s'ha pogut esborrar les notificacions";

        /// <summary>
        /// Missatge de marcar els avisos com a llegits
        /// </summary>
        public const string ERROR_LLEGIR_AVISOS = "No s'ha pogut marcar els avisos com a llegits";

        /// <summary>
        /// Missatge d'esborrar els avisos
        /// </summary>
        public const string ERROR_ESBORRAR_AVISOS = "No s'ha pogut esborrar els avisos";

        /// <summary>
        /// Missatge acceptar l'avís
        /// </summary>
        public const string ERROR_ACCEPT_AVIS = "No s'ha pogut acceptar l'avís";
        /// <summary>
        /// Missatge acceptar l'avís
        /// </summary>
        public const string ACCEPT_AVIS = "L'avís ha estat acceptat";

        /// <summary>
        /// Missatge acceptar l'avís abans de esborrar
        /// </summary>
        public const string ACCEPTAR_AVIS_ABANS_ESBORRAR = "Has d'acceptar l'avís abans de poder esborrar-lo";

        /// <summary>
        /// Missatge acceptar l'avís abans de esborrar
        /// </summary>
        public const string ACCEPTAR_AVIS_ABANS_ = "Has d'acceptar l'avís abans de poder esborrar-lo";

        /// <summary>
        /// Missatge acceptar l'avís per a sortir
        /// </summary>
        public const string ACCEPTAR_AVIS_PER_SORTIR = "Has d'acceptar l'avís per a poder sortir";

        /// <summary>
        /// Missatge dels anys en joc d'anys
        /// </summary>
        public const string NO_ANYS_SELECCIONAR = "No hi ha anys per a seleccionar";

        /// <summary>
        /// Missatge dels motius a seleccionar
        /// </summary>
        public static string NO_MOTIUS_SELECCIONAR = "No hi ha motius per a seleccionar";

        /// <summary>
        /// Missatge dels tipus treballs a seleccionar
        /// </summary>
        public static string NO_TIPUS_TREBALL_SELECCIONAR = "No hi ha tipus de treball per a seleccionar";

        /// <summary>
        /// Missatge d'error de guardar la pràctica
        /// </summary>
        public const string ERROR_ENVIAR_PRACTICA = "No s'ha pogut enviar la pràctica. Assegura't que l'instructor disposa de torn en la data seleccionada.";


        /// <summary>
        /// Missatge d'error d'anul·lar la pràctica
        /// </summary>
        public const string ERROR_ANULAR_PRACTICA = "No s'ha pogut anul·lar la pràctica";

        /// <summary>
        /// Missatge d'error de validar la pràctica
        /// </summary>
        public const string ERROR_VALIDAR_PRACTICA = "No s'ha pogut validar la pràctica" ;

        /// <summary>
        /// Missatge d'error de rebutjar la pràctica
        /// </summary>
        public const string ERROR_REBUTJAR_PRACTICA = "No s'ha pogut rebutjar la pràctica";

        /// <summary>
        /// Missatge d'error del motiu buit
        /// </summary>
        public const string ERROR_ANULAR_PRACTICA_MOTIU_BUIT = "El motiu no pot estar buït";

        /// <summary>
        /// Missatge d'error de comentari  buit
        /// </summary>
        public const string ERROR_ANULAR_PRACTICA_COMENTARI_BUIT = "El comentari no pot estar buït";

        /// <summary>
        /// Missatge de pràctica anul·lada correctament
        /// </summary>
        public const string PRACTICA_ANULADA = "La pràctica s'ha anul·lat correctament";

        /// <summary>
        /// Missatge d'error de pràctica fora de torn
        /// </summary>
        public const string ERROR_FORA_TORN = "No es pot crear una pràctica fora del torn de l'instructor.";

        /// <summary>
        /// Missatge d'error de pràctica sense instructor
        /// </summary>
        public const string ERROR_SENSE_INSTRUCTOR = "No es pot crear una pràctica sense l'instructor.";

        /// <summary>
        /// Missatge d'error de l'hora d'inici i de fi de la pràctica
        /// </summary>
        public const string ERROR_INICI_MENOR_FI = "No es pot crear una pràctica amb una hora de inici menor o igual a l'hora de fi.";

        /// <summary>
        /// Missatge d'error d'instructor amb una altra pràctica
        /// </summary>
        public const string ERROR_INSTRUCTOR_NO_LLIURE = "No es pot crear la pràctica, l'instructor té un altra pràctica en aquest dia.";

        /// <summary>
        /// Missatge d'error de pràctica amb data i hora repetides
        /// </summary>
        public const string ERROR_HORA_REPETIDA = "No es pot crear la pràctica, ja hi ha una pràctica en aquesta data i hora.";


        /// <summary>
        /// Missatge informatiu de s'ha de seleccinoar un mes i un any per la distribuicio de hores
        /// </summary>
        public const string ERROR_ANY_MES_DISTRIBUCIOHORES = "Ha de seleccionar un any i un mes per tal de descarregar el document.";
    }
}
