/*
 * Stand-in for user32.dll's TranslateMessage, which the program's KeyboardMessageFilter calls for
 * a key-down message it has consumed. user32.dll does not exist under Mono, and Mono's message
 * loop runs the message filters before it translates a key-down, so without this no WM_CHAR
 * would follow. This does TranslateMessage's real work through Mono's own Windows Forms driver:
 * the message is copied into an MSG and handed to System.Windows.Forms.XplatUI.TranslateMessage,
 * which posts the WM_CHAR of that key-down to the window. The Mono runtime that loads this
 * library provides the embedding functions declared below.
 */
#include <string.h>

extern void *mono_image_loaded(const char *name);
extern void *mono_class_from_name(void *image, const char *name_space, const char *name);
extern void *mono_class_get_method_from_name(void *klass, const char *name, int param_count);
extern void *mono_class_get_field_from_name(void *klass, const char *name);
extern unsigned int mono_field_get_offset(void *field);
extern int mono_class_value_size(void *klass, unsigned int *align);
extern void *mono_runtime_invoke(void *method, void *obj, void **params, void **exc);
extern void *mono_object_unbox(void *obj);

/* A field's offset inside the unboxed value: Mono counts it from the start of the object header. */
static int field_offset(void *klass, const char *name)
{
	return (int)mono_field_get_offset(mono_class_get_field_from_name(klass, name)) - (int)(2 * sizeof(void *));
}

int TranslateMessage(char *message)
{
	static void *translate;
	static int msg_size, msg_hwnd, msg_message, msg_wparam, msg_lparam;
	static int message_hwnd, message_msg, message_wparam, message_lparam;
	char msg[256];
	void *args[1];
	void *result;

	if (translate == NULL)
	{
		void *image = mono_image_loaded("System.Windows.Forms");
		void *msg_class = mono_class_from_name(image, "System.Windows.Forms", "MSG");
		void *message_class = mono_class_from_name(image, "System.Windows.Forms", "Message");

		msg_size = mono_class_value_size(msg_class, NULL);
		msg_hwnd = field_offset(msg_class, "hwnd");
		msg_message = field_offset(msg_class, "message");
		msg_wparam = field_offset(msg_class, "wParam");
		msg_lparam = field_offset(msg_class, "lParam");
		message_hwnd = field_offset(message_class, "hwnd");
		message_msg = field_offset(message_class, "msg");
		message_wparam = field_offset(message_class, "wParam");
		message_lparam = field_offset(message_class, "lParam");
		translate = mono_class_get_method_from_name(mono_class_from_name(image, "System.Windows.Forms", "XplatUI"), "TranslateMessage", 1);
	}

	memset(msg, 0, sizeof(msg));
	if (msg_size > (int)sizeof(msg))
		return 0;
	memcpy(msg + msg_hwnd, message + message_hwnd, sizeof(void *));
	memcpy(msg + msg_message, message + message_msg, sizeof(int));
	memcpy(msg + msg_wparam, message + message_wparam, sizeof(void *));
	memcpy(msg + msg_lparam, message + message_lparam, sizeof(void *));

	args[0] = msg;
	result = mono_runtime_invoke(translate, NULL, args, NULL);
	return result != NULL && *(unsigned char *)mono_object_unbox(result);
}
